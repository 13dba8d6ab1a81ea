/*
 * Base for log sections that collect messages, with a filter by message type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
    public abstract class MessageSection {
        private List<Message> _messages;

        public MessageSection() {
            Messages = new List<Message>();
        }

        [XmlArray]
        public List<Message> Messages {
            get { return _messages; }
            set { _messages = value; }
        }
		
		/// <summary>
		/// Returns a new list with the matching messages in their original order. When none match,
		/// the result is an empty list, not null.
		/// </summary>
		public List<Message> GetMessagesByType(MessageType messageType) {
		    return Messages.FindAll(delegate(Message m) { 
                return m.Type == messageType; 
            });
		}
    }
}
