/*
 * Holds a query text and its parameters. The parameter list starts empty, so a query with no
 * parameters needs no Parameters element in the XML.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
	public class Exchange {
		private string _query;
        private List<QueryParameter> _parameters;

        public Exchange() {
			Parameters = new List<QueryParameter>();
		}

		
		[XmlElement]
		public string Query {
			get { return _query; }
			set { _query = value; }
		}
		
	
		[XmlArray]
    	public List<QueryParameter> Parameters {
			get { return _parameters; }
			set { _parameters = value; }
		}
	}
}
