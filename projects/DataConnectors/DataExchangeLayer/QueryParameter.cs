/*
 * Describes one query parameter entirely as XML attributes: identifier, name, value, type, usage
 * rule and mode. Values are kept as strings, and nothing here interprets them.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
	public class QueryParameter {
        /// <summary>
        /// Written by member name in the UsageRule attribute. When the attribute is absent, the
        /// field keeps its default, which is Always, the first member.
        /// </summary>
        public enum UsageRules {
            Always,
            IfNotNull,
            IfHasValue
        }

		private string _identifier;
		private string _name;
		private string _value;
		private string _type;
        private UsageRules _usageRule;
        private Mode _mode;

		
		[System.Xml.Serialization.XmlAttribute]		
		public string Identifier {
			get { return _identifier; }
			set { _identifier = value; }
		}

		
		[System.Xml.Serialization.XmlAttribute]		
		public string Name {
			get { return _name; }
			set { _name = value; }
		}


		[System.Xml.Serialization.XmlAttribute]
		public string Value {
			get { return _value; }
			set { _value = value; }
		}

		
		[System.Xml.Serialization.XmlAttribute]
		public string Type {
			get { return _type; }
			set { _type = value; }
		}

		
		[System.Xml.Serialization.XmlAttribute]
		public UsageRules UsageRule {
			get { return _usageRule; }
			set { _usageRule = value; }
		}


        [System.Xml.Serialization.XmlAttribute]
        public Mode Mode {
            get { return _mode; }
            set { _mode = value; }
        }
	}
}
