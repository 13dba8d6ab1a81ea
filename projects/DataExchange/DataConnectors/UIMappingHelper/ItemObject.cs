namespace Quaretix.ValleTra.DataExchange.DataConnectors.UIMappingHelper
{
    /// <summary>
    /// A value offered in a drop-down, shown by its Text; two items of the same value are equal.
    /// </summary>
    public class ItemObject
    {
        private object _Item;

        public ItemObject(object Item)
        {
            _Item = Item;
        }

        public string Text { get; set; }

        public object Item
        {
            get { return _Item; }
        }

        public override bool Equals(object obj)
        {
            ItemObject other = obj as ItemObject;
            return other != null && Equals(_Item, other._Item);
        }

        public override int GetHashCode()
        {
            return _Item == null ? 0 : _Item.GetHashCode();
        }

        public override string ToString()
        {
            return Text ?? (_Item == null ? string.Empty : _Item.ToString());
        }
    }
}
