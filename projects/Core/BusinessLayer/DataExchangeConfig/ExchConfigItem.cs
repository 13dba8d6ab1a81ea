using System;
using System.Collections.Generic;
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
        private string _Name;
        private List<ExchConfigItem> _Items = new List<ExchConfigItem>();

        public ExchConfigItem(XmlNode Node)
        {
            _Name = Node.Name;
            foreach (XmlNode child in Node.ChildNodes)
                if (child.NodeType == XmlNodeType.Element)
                    _Items.Add(new ExchConfigItem(child));
            _Property = StaticFunctions.GetAttributeValue(Node, "Property") ?? Node.Name;
            string mode = StaticFunctions.GetAttributeValue(Node, "ItemImportMode");
            _ImportMode = string.IsNullOrEmpty(mode) ? EnumItemImportMode.UPDATE : (EnumItemImportMode)Enum.Parse(typeof(EnumItemImportMode), mode, true);
        }

        public string Property
        {
            get { return _Property; }
        }

        /// <summary>
        /// The element name the item is exchanged under.
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// The items of the object's properties (child nodes); none means every exchanged property.
        /// </summary>
        public List<ExchConfigItem> Items
        {
            get { return _Items; }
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
