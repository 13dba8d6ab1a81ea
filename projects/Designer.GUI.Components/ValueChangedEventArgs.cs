/*
 * Event data for DropDownTreeView.ValueChanged: the node whose value was set, the value it held
 * before, and the value it was given. OldValue and NewValue may be equal, since the event is
 * raised on every set.
 */
using System;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class ValueChangedEventArgs : EventArgs
    {
        private Object _oldValue;
        private Object _newValue;
        private DropDownTreeNode _dropDownTreeNode;

        public DropDownTreeNode DropDownTreeNode {
            get
            {
                return _dropDownTreeNode;
            }
            set
            {
                _dropDownTreeNode = value;
            }
        }
        public Object NewValue {
            get
            {
                return _newValue;
            }
            set
            {
                _newValue = value;
            }
        }
        public Object OldValue {
            get
            {
                return _oldValue;
            }
            set
            {
                _oldValue = value;
            }
        }
    }
}
