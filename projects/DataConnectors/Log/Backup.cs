using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    /// <summary>
    /// Attempt and StayTime fall back to 10 attempts and 1000 ms until they are set. No range is
    /// checked, so zero or negative values are stored as given.
    /// </summary>
    public class Backup
    {
        public const int DefaultAttempt = 10;
        public const int DefaultStayTime = 1000;

        #region fields

        private bool _isEnable;
        private int? _attempt;
        private int? _stayTime;

        #endregion

        /// <summary>
        /// Povolení zálohování.
        /// </summary>
        [XmlAttribute]
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }

        /// <summary>
        /// Urèuje poèet pokusù, kolikrát se má provést pøístup k source/target a backup adresáøi pøi pohybu se soubory.
        /// </summary>
        [XmlAttribute]
        public int Attempt
        {
            // Reading always yields a value, so serialization writes the default even when none
            // was set.
            get { return _attempt ?? DefaultAttempt; }
            set { _attempt = value; }
        }

        /// <summary>
        /// Urèuje kolik se má èekat v milisekundách mezi pokusi.
        /// </summary>
        [XmlAttribute]
        public int StayTime
        {
            get { return _stayTime ?? DefaultStayTime; }
            set { _stayTime = value; }
        }
    }
}
