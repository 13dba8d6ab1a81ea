using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DataTransfer;
using Quaretix.ValleTra.Misc.General;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// A node of the CSV import schema: an element named as the business object's property it fills
    /// (attribute Property for another name, Type for the type where the parent's type does not give
    /// it). A value node takes a CSV column (Bind, by its header) or a constant (Constant), optionally
    /// through a method of the transform object (Transform); an object node writes a record of its
    /// child nodes under the UniqueID of its UniqueID child, or of the value of its child named by
    /// ReferField; a collection node wraps its children. Enabled="false" leaves the node out;
    /// BindDeleted names the column that marks a record deleted.
    /// </summary>
    public class CSVNode
    {
        public enum EnumObjectType { NORMAL, BASEBUSINESSOBJECT, ISOBJECTBASE, BASICCOLLECTION }

        /// <summary>
        /// The CSV column a node is bound to.
        /// </summary>
        public class Binding
        {
            public int ListIndex;
        }

        protected string _displayName = String.Empty;
        private XmlNode _XmlNode;
        private CSVNode _Parent;
        private BusinessCore _Core;
        private List<CSVNode> _ChildNodes = new List<CSVNode>();
        private string _TransformOperation;
        private CSVNode _ReferNode;

        public CSVNode(XmlNode node, CSVNode Parent, BusinessCore Core, string[] CSVLabels)
            : this(node, Parent, Core, CSVLabels, true)
        {
        }

        /// <summary>
        /// Without Configure the node is not bound to a column and its children are not read.
        /// </summary>
        public CSVNode(XmlNode node, CSVNode Parent, BusinessCore Core, string[] CSVLabels, bool Configure)
        {
            _XmlNode = node;
            _Parent = Parent;
            _Core = Core;
            _TransformOperation = StaticFunctions.GetAttributeValue(node, "Transform", string.Empty);
            GetObjectType();
            if (!Configure)
                return;
            int index = FindBindColumn(CSVLabels);
            if (index > -1)
                Bind = new Binding { ListIndex = index };
            if (ReadChilds)
                foreach (XmlNode child in node.ChildNodes)
                    if (child.NodeType == XmlNodeType.Element)
                        _ChildNodes.Add(child.Name == "UniqueID" ? new CSVUniqueIDNode(child, this, Core, CSVLabels)
                            : child.Name == "Deleted" ? new CSVDeletedRecordNode(child, this, Core, CSVLabels)
                            : new CSVNode(child, this, Core, CSVLabels));
            _ReferNode = _ChildNodes.Find(n => n is CSVUniqueIDNode) ?? _ChildNodes.Find(n => n.PropertyName == ReferField);
        }

        public virtual string DisplayName
        {
            get
            {
                if (_displayName == String.Empty)
                    _displayName = _XmlNode.Name;
                return _displayName;
            }
        }

        public XmlNode XmlNode { get { return _XmlNode; } }

        public List<CSVNode> ChildNodes { get { return _ChildNodes; } }

        public Type ItemType { get; set; }

        /// <summary>
        /// The type of the value written: the item type of a collection, else the node's own type.
        /// </summary>
        public Type SubType { get; set; }

        public Binding Bind { get; private set; }

        public string PropertyName { get { return StaticFunctions.GetAttributeValue(_XmlNode, "Property", _XmlNode.Name); } }

        public string BindColumn { get { return StaticFunctions.GetAttributeValue(_XmlNode, "Bind"); } }

        public string ConstantValue { get { return StaticFunctions.GetAttributeValue(_XmlNode, "Constant"); } }

        public string BindDeletedColumn { get { return StaticFunctions.GetAttributeValue(_XmlNode, "BindDeleted"); } }

        public string ReferField { get { return StaticFunctions.GetAttributeValue(_XmlNode, "ReferField"); } }

        public bool BindEnabled { get { return (bool)StaticFunctions.GetAttributeValue(_XmlNode, "Enabled", typeof(bool), true); } }

        public string TransformOperation
        {
            get { return _TransformOperation; }
            set { _TransformOperation = value; }
        }

        public CSVNode ReferNode { get { return _ReferNode; } }

        public EnumObjectType ItemTypeEnum
        {
            get
            {
                if (typeof(BasicCollection).IsAssignableFrom(ItemType)) return EnumObjectType.BASICCOLLECTION;
                if (typeof(ISObjectBase).IsAssignableFrom(ItemType)) return EnumObjectType.ISOBJECTBASE;
                if (typeof(BaseBusinessObject).IsAssignableFrom(ItemType)) return EnumObjectType.BASEBUSINESSOBJECT;
                return EnumObjectType.NORMAL;
            }
        }

        public int GetBindDeletedColumnIndex(string[] CSVLabels)
        {
            return IndexOf(CSVLabels, BindDeletedColumn);
        }

        /// <summary>
        /// Adds the node's value (its constant or its column's field) under the name.
        /// </summary>
        public virtual XmlNode WriteXml(XmlNode ParentNode, string[] CSVFields, string name)
        {
            XmlNode node = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement(name));
            node.InnerText = ConstantValue ?? (Bind != null ? CSVFields[Bind.ListIndex] : string.Empty);
            return node;
        }

        protected virtual int FindBindColumn(string[] CSVLabels)
        {
            return IndexOf(CSVLabels, BindColumn);
        }

        /// <summary>
        /// The type named by the Type attribute (a business layer type by its short name), else the
        /// type of the parent's property, else text.
        /// </summary>
        protected virtual void GetObjectType()
        {
            string typeName = StaticFunctions.GetAttributeValue(_XmlNode, "Type");
            Type type = null;
            if (typeName != null)
                type = Type.GetType(typeName) ?? typeof(BusinessCore).Assembly.GetType(typeof(BusinessCore).Namespace + "." + typeName, true);
            else if (_Parent != null && _Parent.SubType != null)
            {
                PropertyInfo property = _Parent.SubType.GetProperty(PropertyName);
                if (property != null)
                    type = property.PropertyType;
            }
            ItemType = type ?? typeof(string);
            SubType = ItemType;
            if (typeof(BasicCollection).IsAssignableFrom(ItemType))
                for (Type t = ItemType; t != typeof(BasicCollection); t = t.BaseType)
                    foreach (PropertyInfo property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        if (property.GetIndexParameters().Length == 1 && typeof(BaseBusinessObject).IsAssignableFrom(property.PropertyType))
                            SubType = property.PropertyType;
        }

        protected virtual bool ReadChilds
        {
            get { return true; }
        }

        private static int IndexOf(string[] CSVLabels, string Label)
        {
            if (!String.IsNullOrEmpty(Label))
                for (int i = 0; i < CSVLabels.Length; i++)
                    if (String.Compare(CSVLabels[i], Label, true) == 0)
                        return i;
            return -1;
        }
    }

    /// <summary>
    /// The column holding the record's UniqueID.
    /// </summary>
    public class CSVUniqueIDNode : CSVNode
    {
        public CSVUniqueIDNode(XmlNode node, CSVNode Parent, BusinessCore Core, string[] CSVLabels)
            : base(node, Parent, Core, CSVLabels)
        {
        }

        protected override void GetObjectType()
        {
            ItemType = typeof(string);
            SubType = ItemType;
        }
    }

    /// <summary>
    /// The schema of one CSV file (a child of the schema's root): the file (ImportFile; InputFile when
    /// the data come from another file, created from DefaultFileContent where EnableDefaultFileUsage),
    /// the transform object for it (TransformObjectType, shared between files with
    /// ShareTransformObject), the picture columns (PictureColumns), the import mode ImportMode
    /// ("all", "changes") for valleTra3 emulation and BindMode for binding imports.
    /// </summary>
    public class CSVRootNode : CSVNode
    {
        public CSVRootNode(XmlNode node, BusinessCore Core, string[] CSVLabels)
            : base(node, null, Core, CSVLabels)
        {
        }

        public static string GetAttributeTransformObjectType(XmlNode node)
        {
            return StaticFunctions.GetAttributeValue(node, "TransformObjectType");
        }

        public static bool GetAttributeShareTransformObject(XmlNode node)
        {
            return (bool)StaticFunctions.GetAttributeValue(node, "ShareTransformObject", typeof(bool), false);
        }

        public static string GetAttributeInputFile(XmlNode node)
        {
            return StaticFunctions.GetAttributeValue(node, "InputFile");
        }

        public static string GetAttributeImportFile(XmlNode node)
        {
            return StaticFunctions.GetAttributeValue(node, "ImportFile", node.Name + ".csv");
        }

        public static bool GetAttributeEnableDefaultFileUsage(XmlNode node)
        {
            return (bool)StaticFunctions.GetAttributeValue(node, "EnableDefaultFileUsage", typeof(bool), false);
        }

        public static string GetAttributeDefaultFileContent(XmlNode node)
        {
            return StaticFunctions.GetAttributeValue(node, "DefaultFileContent");
        }

        public string ImportFile
        {
            get { return GetAttributeImportFile(XmlNode); }
        }

        public bool SetBindImportMode
        {
            get { return (bool)StaticFunctions.GetAttributeValue(XmlNode, "BindMode", typeof(bool), false); }
        }

        public EnumExchangeMode? ImportModeForValleTra3Emulation
        {
            get
            {
                string mode = StaticFunctions.GetAttributeValue(XmlNode, "ImportMode");
                return mode == null ? (EnumExchangeMode?)null : (EnumExchangeMode)Enum.Parse(typeof(EnumExchangeMode), mode, true);
            }
        }

        /// <summary>
        /// The headers of the product's UniqueID column and of the picture columns.
        /// </summary>
        public void FindPictureColumnNames(ref string ProductUniqueIdLabel, ref string PictureCandidatesLabel)
        {
            if (ReferNode != null)
                ProductUniqueIdLabel = ReferNode.BindColumn;
            PictureCandidatesLabel = StaticFunctions.GetAttributeValue(XmlNode, "PictureColumns");
        }
    }
}
