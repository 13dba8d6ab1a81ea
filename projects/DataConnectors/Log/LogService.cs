/*
 * Logging settings read from XML: an enable flag and a folder as attributes, and backup settings
 * as a child element.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    public class LogService
    {
        #region fields

        private bool _isEnable;
        private string _folder;
        private Backup _backup;

        #endregion

        /// <summary>
        /// Backup starts non-null, so its settings can be read even when the XML has no Backup
        /// element.
        /// </summary>
        public LogService()
        {
            Backup = new Backup();
        }

        [XmlAttribute]
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }

        /// <summary>
        /// Urèuje adrešáø, kam se bedue deníek ukládat.
        /// </summary>
        [XmlAttribute]
        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        [XmlElement]
        public Backup Backup
        {
            get { return _backup; }
            set { _backup = value; }
        }
    }
}
