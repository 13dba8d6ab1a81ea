/*
 * Groups the location strings a Channel keeps, covering stylesheets, templates, requests, and
 * source and target data. Each is written as a plain XML element, and none gets a value in a
 * constructor, so any location missing from the file is null. Nothing here checks that a value
 * exists or is well formed.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors {
    public class Locations {
        private string _stylesheetLocation;
        private string _templateLocation;
        private string _requestLocation;
        private string _sourceDataLocation;
        private string _sourceFileLocation;
        private string _sourceDataLocationCopy;
        private string _targetDataLocation;
        private string _targetFileLocation;

        
        [XmlElement]
        public string StylesheetLocation {
            get { return _stylesheetLocation; }
            set { _stylesheetLocation = value; }
        }
        
        
        [XmlElement]
        public string RequestLocation {
            get { return _requestLocation; }
            set { _requestLocation = value; }
        }

        
        [XmlElement]
        public string TemplateLocation {
            get { return _templateLocation; }
            set { _templateLocation = value; }
        }
        
        
        [XmlElement]
        public string SourceDataLocation {
            get { return _sourceDataLocation; }
            set { _sourceDataLocation = value; }
        }
        
        
        [XmlElement]
        public string SourceFileLocation {
            get { return _sourceFileLocation; }
            set { _sourceFileLocation = value; }
        }


        /// <summary>
        /// An independent setting: it does not default to SourceDataLocation, and either may be
        /// null while the other is set.
        /// </summary>
        [XmlElement]
        public string SourceDataLocationCopy {
            get { return _sourceDataLocationCopy; }
            set { _sourceDataLocationCopy = value; }
        }

        
        [XmlElement]
        public string TargetDataLocation {
            get { return _targetDataLocation; }
            set { _targetDataLocation = value; }
        }

        
        [XmlElement]
        public string TargetFileLocation {
            get { return _targetFileLocation; }
            set { _targetFileLocation = value; }
        }
        
    }
}
