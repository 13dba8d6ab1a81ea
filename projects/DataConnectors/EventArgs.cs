/*
 * Event argument carrying a single value in Data; the parameterless constructor leaves Data at the
 * type's default.
 */
namespace Quaretix.ValleTra.DataConnectors
{
    public class EventArgs<T> : System.EventArgs
    {
        #region constructors

        public EventArgs()
        {
        }

        public EventArgs(T data)
        {
            this.Data = data;
        }
        #endregion

        #region fields

        private T _data;

        #endregion

        #region properties

        public T Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #endregion
    }
}
