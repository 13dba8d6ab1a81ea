/*
 * Schema node for the column that flags a CSV record as deleted. It binds by name to the column
 * given in BindDeletedColumn, is typed as Boolean, reads no child nodes and writes no XML of its
 * own.
 */
using System;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.DataExchange
{
    public class CSVDeletedRecordNode : CSVNode
    {
        public CSVDeletedRecordNode(XmlNode node, CSVNode Parent, BusinessCore Core, string[] CSVLabels)
            : base(node, Parent, Core, CSVLabels)
        {
        }

        public CSVDeletedRecordNode(XmlNode node, CSVNode Parent, BusinessCore Core, string[] CSVLabels, bool Configure)
            : base(node, Parent, Core, CSVLabels, Configure)
        {
        }

        public override string DisplayName
        {
            get
            {
                // The label is built once from the base display name, then cached in _displayName
                // and returned on later calls.
                if (_displayName == String.Empty)
                {
                    _displayName = String.Format("Smazaný záznam [{0}]", base.DisplayName);
                }
                return _displayName;
            }
        }

        /// <summary>
        /// Returns null, so this node adds nothing to the written XML.
        /// </summary>
        public override XmlNode WriteXml(XmlNode ParentNode, string[] CSVFields, string name)
        {
            return null;
        }

        protected override int FindBindColumn(string[] CSVLabels)
        {
            if (!String.IsNullOrEmpty(BindDeletedColumn))
            {
                for (int o = 0; o < CSVLabels.Length; o++)
                {
                    // Column names are compared case-insensitively. A missing configured name or
                    // no matching label gives -1.
                    if (BindDeletedColumn.ToLower() == CSVLabels[o].ToLower())
                        return o;
                }
            }

            return -1;
        }

        protected override void GetObjectType()
        {
            ItemType = typeof(Boolean);
            SubType = ItemType;
        }

        protected override bool ReadChilds
        {
            get
            {
                return false;
            }
        }
    }
}
