/*
 * Keeps one record cursor over the collection, moved by First, Last, Next and Prev and read
 * through CurrentItem, and serves as its own IEnumerator so foreach drives the same cursor.
 * Navigation and item reads use the virtual Count and indexer, which give zero and null here, so a
 * derived class must supply them before any item can be reached.
 */
using System;
using System.Collections;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.Modules {
    public class ValleTraCollection : CollectionBase, IValleTraCollection, IEnumerator, IEnumerable {
        /// <summary>
        /// -1 means before the first item; Bof tests for it and IEnumerator.Reset restores it.
        /// </summary>
        int _Cursor = -1;
        public ValleTraCollection() {
        }
        public ValleTraCollection(Array collection) {
            if (collection != null) {
                foreach (Object c in collection)
                    List.Add(c);
            }
        }
        #region iColectionEnumerator
        public bool Bof() {
            return (_Cursor == -1);
        }
        public bool Eof() {
            return (_Cursor == Count - 1);
        }
        public virtual object this[int index] {
            get {
                return null;
            }
        }
        public IValleTraItem CurrentItem() {
            if ((_Cursor >= 0) && (_Cursor < Count)) {
                if ((this[_Cursor] != null) && (this[_Cursor] is IValleTraItem))
                    return (IValleTraItem)this[_Cursor];
                else
                    throw new EInvalidItemInCollection();
            } else {
                throw new EInvalidItemInCollection();
            }
        }
        public bool First() {
            if (Count > 0) {
                _Cursor = 0;
                return true;
            } else
                return false;
        }
        public bool Last() {
            if (Count > 0) {
                _Cursor = Count-1;
                return true;
            }else
                return false;
        }
        /// <summary>
        /// At the last item or on an empty collection the cursor falls back to -1 and false is
        /// returned, so a later Next starts again at index 0; with Count 3 and cursor 2, Next
        /// leaves -1.
        /// </summary>
        public bool Next() {
            if ((Count > 0) && (!Eof())) {
                _Cursor++;
                return true;
            } else {
                _Cursor = -1;
                return false;
            }
        }
        /// <summary>
        /// From index 0 Prev still succeeds and lands on -1, where CurrentItem throws; only a
        /// second call returns false.
        /// </summary>
        public bool Prev() {
            if ((Count > 0) && (!Bof())) {
                _Cursor--;
                return true;
            } else {
                return false;
            }
        }
        public virtual int Count {
            get {
                return 0;
            }
        }
        public int RecNo {
            get {
                return _Cursor;
            }
            set {
                if ((value >= 0) || (value < Count))
                    _Cursor = value;
                else
                    throw new EInvalidItemInCollection();
            }
        }
        object IEnumerator.Current {
            get {
                return CurrentItem();
            }
        }
        bool IEnumerator.MoveNext() {
            return Next();
        }
        void IEnumerator.Reset() {
            _Cursor = -1;
        }
        /// <summary>
        /// Returns the collection itself, so every foreach shares the one cursor and nested loops
        /// move each other.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return (this);
        }
        #endregion
    }
}
