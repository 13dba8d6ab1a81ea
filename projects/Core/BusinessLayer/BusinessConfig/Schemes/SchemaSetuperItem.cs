/*
 * Represents one node in a tree of setup items. Each node holds a path, display text and value, a
 * visibility flag, a setup attribute, a list of allowed values, a map of XML attribute names to
 * values, and its child items. The five display-related properties carry
 * SchemaSetuperItemAttribute, which sets them apart from Path, Items and XmlAtributes, since those
 * three carry no such tag.
 */
using System.Collections.Generic;
using Quaretix.ValleTra.Misc.General;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig.Schemes
{
    public class SchemaSetuperItem
    {
        /// <summary>
        /// The constructor creates all three collections, so a new item starts with empty, non-null
        /// lists and map; the public setters can still replace them, including with null.
        /// </summary>
        public SchemaSetuperItem()
        {
            AvailableValues = new List<string>();
            Items = new List<SchemaSetuperItem>();
            // Keys use the default string comparer, so attribute names match case-sensitively.
            XmlAtributes = new Dictionary<string, string>();
        }
        #region properties
        private Dictionary<string, string> _xmlAtributes;
        private List<string> _availableValues;
        private List<SchemaSetuperItem> _items;

       
        public List<SchemaSetuperItem> Items { get { return _items; } set { _items = value; } }
       
       
        public Dictionary<string, string> XmlAtributes { get { return _xmlAtributes; } set { _xmlAtributes = value; } }


        private string _displayValue;
        private string _displayText;
        private bool _visible;
        private string _path;
        private string _setupAttribute;

        public string Path { get { return _path; } set { _path = value; } }

        [SchemaSetuperItemAttribute]
        public string DisplayText { get { return _displayText; } set { _displayText = value; } }

        [SchemaSetuperItemAttribute]
        public List<string> AvailableValues { get { return _availableValues; } set { _availableValues = value; } }

        [SchemaSetuperItemAttribute]
        public bool Visible { get { return _visible; } set { _visible = value; } }

        [SchemaSetuperItemAttribute]
        public string DisplayValue { get { return _displayValue; } set { _displayValue = value; } }

        [SchemaSetuperItemAttribute]
        public string SetupAttribute { get { return _setupAttribute; } set { _setupAttribute = value; } }
        #endregion

      
    }
}
