/*
 * Message section for one transformation. It names the source data file, stylesheet and target
 * data file as XML attributes, alongside the messages inherited from MessageSection.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
	public class TransformSection : MessageSection {
		private string _sourceDataFile;
		private string _styleSheet;
		private string _targetDataFile;

		[XmlAttribute]
		public string SourceDataFile {
			get { return _sourceDataFile; }
			set { _sourceDataFile = value; }
		}

		
		[XmlAttribute]
		public string StyleSheet {
			get { return _styleSheet; }
			set { _styleSheet = value; }
		}

		
		[XmlAttribute]
		public string TargetDataFile {
			get { return _targetDataFile; }
			set { _targetDataFile = value; }
		}			
	}
}
