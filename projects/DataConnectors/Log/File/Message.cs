/*
 * One log entry with a time, text, type and optional error text. The two-argument constructor
 * passes a null error to the three-argument one, which stamps the local time and stores the
 * exception's full ToString output.
 */
using System;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
	public class Message {
		private DateTime _dateTime;
		private string _text;
		private string _error;
		private MessageType _type;

        /// <summary>
        /// Used by the serializer; sets the type to Info and leaves DateTime at its default until
        /// the XML supplies one.
        /// </summary>
        public Message() {
            Type = MessageType.Info;
        }

        public Message(MessageType type, string text) : this(type, text, null) {}

        public Message(MessageType type, string text, Exception error) {            
            Type = type;
            DateTime = DateTime.Now;
		    Text = text;
		    // Without an exception, Error stays null and the serializer leaves out the Error
		    // element.
		    if (error != null) {
                Error = error.ToString();    
            }
        }

        [XmlAttribute]
		public DateTime DateTime {
			get { return _dateTime; }
			set { _dateTime = value; }
		}

		
		[XmlElement]
		public string Text {
			get { return _text; }
			set { _text = value; }
		}

		
		[XmlAttribute]
		public MessageType Type {
			get { return _type; }
			set { _type = value; }
		}


        [XmlElement]
	    public string Error {
	        get { return _error; }
	        set { _error = value; }
	    }
	}
}
