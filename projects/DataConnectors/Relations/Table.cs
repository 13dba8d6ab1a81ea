/*
 * Named table of records for XML. It has no constructor, so Records stays null until set or read
 * from XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Relations {
	public class Table {
		private string _name;
		private List<Record> _records;

		[XmlAttribute]
		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		[XmlArray]
		public List<Record> Records {
			get { return _records; }
			set { _records = value; }
		}
	}
}
