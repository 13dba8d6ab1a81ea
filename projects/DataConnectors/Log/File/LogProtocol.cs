/*
 * Root object of a log file: one header, one data provider section and a list of transform
 * sections. The constructor creates all three, so a new log can be filled in directly and every
 * part is present when written.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
	[XmlRoot]
	public sealed class LogProtocol {
		private Header _header;
		private List<TransformSection> _transformSection;
		private DataProviderSection _dataProviderSection;

        public LogProtocol() {
            this.Header = new Header();
            this.DataProviderSection = new DataProviderSection();
            this.TransformSection = new List<TransformSection>();
        }

		
		[XmlElement]
        public Header Header {
            get { return _header; }
            set { _header = value; }
        }


        [XmlElement]
        public DataProviderSection DataProviderSection {
            get { return _dataProviderSection; }
            set { _dataProviderSection = value; }
        }

        
        /// <summary>
        /// Unlike the single DataProviderSection, this can hold any number of transform sections,
        /// one element each.
        /// </summary>
        [XmlArray]
		public List<TransformSection> TransformSection {
			get { return _transformSection; }
			set { _transformSection = value; }
		}
	}
}
