/*
 * Data model for one entry of a DropDownTreeView: its label, the values it may take, the current
 * value, whether it gets its own tree node, a free Tag, and child entries. The constructor starts
 * Items and AvailableValues as empty lists, so a fresh entry has no children and no choices, and
 * Visible starts false.
 */
using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class DropDownTreeViewPatternNode
    {
        public DropDownTreeViewPatternNode()
        {
            Items = new List<DropDownTreeViewPatternNode>();
            AvailableValues = new List<Object>();
        }

        private String _displayText;
        private List<Object> _availableValues;
        private Object _setValue;
        private Boolean _visible;
        private Object _tag;

        private List<DropDownTreeViewPatternNode> _items;

        public Object Tag {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Must be true for DropDownTreeView to create a node for this entry; when false, its
        /// children are lifted into the parent's collection.
        /// </summary>
        public Boolean Visible {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }
        public String DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                _displayText = value;
            }
        }
        public List<Object> AvailableValues {
            get
            {
                return _availableValues;
            }
            set
            {
                _availableValues = value;
            }
        }
        /// <summary>
        /// DropDownTreeView overwrites this when a value is picked, so it holds the latest
        /// selection.
        /// </summary>
        public Object SetValue {
            get
            {
                return _setValue;
            }
            set
            {
                _setValue = value;
            }
        }

        public List<DropDownTreeViewPatternNode> Items { 
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

    }
}
