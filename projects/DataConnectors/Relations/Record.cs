using System;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Relations
{
    /// <summary>
    /// One relation between a ValleTra ID and an external ID, with the time of the last transfer.
    /// </summary>
    public class Record
    {
        public Record() { }

        public Record(string valleTraID, string externalID)
        {
            ValleTraID = valleTraID;
            ExternalID = externalID;
        }

        [XmlAttribute]
        public string ValleTraID { get; set; }

        [XmlAttribute]
        public string ExternalID { get; set; }

        public DateTime? Updated { get; set; }
    }
}
