using System;
using System.Xml;
using Quaretix.ValleTra.Misc.General;

namespace Quaretix.ValleTra.BusinessLayer.DataExchangeConfig
{
    /// <summary>
    /// One exchanged item of an exchange config node: the property it fills (the node name unless
    /// a Property attribute names another) and how an import treats it.
    /// </summary>
    public class ExchConfigItem
    {
        public enum EnumItemImportMode
        {
            NONE,
            INSERT,
            UPDATE
        }

        private string _Property;
        private EnumItemImportMode _ImportMode;

        public ExchConfigItem(XmlNode Node)
        {
            _Property = StaticFunctions.GetAttributeValue(Node, "Property") ?? Node.Name;
            string mode = StaticFunctions.GetAttributeValue(Node, "ItemImportMode");
            _ImportMode = string.IsNullOrEmpty(mode) ? EnumItemImportMode.UPDATE : (EnumItemImportMode)Enum.Parse(typeof(EnumItemImportMode), mode, true);
        }

        public string Property
        {
            get { return _Property; }
        }

        /// <summary>
        /// INSERT creates objects that do not exist yet and leaves existing ones; UPDATE also
        /// overwrites existing ones; NONE imports nothing.
        /// </summary>
        public EnumItemImportMode ImportMode
        {
            get { return _ImportMode; }
        }
    }
}
