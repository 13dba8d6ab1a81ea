/*
 * Holds the summary part of a log protocol: action, result state, start and end times, header
 * messages, per-table transfer record tables and the entities involved. The three lists are
 * created empty so they can be appended to at once. As empty lists rather than null, they are
 * written as empty elements instead of being left out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Log.File {
	public class Header {
		private Action _action;
		private States _resultState;
		private DateTime _start;
		private DateTime _end;
		private List<Message> _messages;
        private List<TransferRecordTable> _transferRecordTables;
        private List<ExchangeEntityInfo> _exchangeEntityInfos;

        public Header() {
            Messages = new List<Message>();
            TransferRecordTables = new List<TransferRecordTable>();
            ExchangeEntityInfos = new List<ExchangeEntityInfo>();
        }

        [XmlElement]
        public Action Action {
			get { return _action; }
			set { _action = value; }
		}
				
		
		/// <summary>
		/// Has no XML attribute, so it is written as an element named after the property.
		/// </summary>
		public States ResultState {
			get { return _resultState; }
			set { _resultState = value; }
		}


		/// <summary>
		/// Start and End are plain DateTime values that stay DateTime.MinValue until set; no
		/// duration is derived here.
		/// </summary>
		[XmlElement]
		public DateTime Start {
			get { return _start; }
			set { _start = value; }
		}

		
		[XmlElement]
		public DateTime End {
			get { return _end; }
			set { _end = value; }
		}

		
        [XmlArray]
        public List<Message> Messages {
			get { return _messages; }
			set { _messages = value; }
		}

		   
        public List<TransferRecordTable> TransferRecordTables {
    		get { return _transferRecordTables; }
    		set { _transferRecordTables = value; }
		}

           
        public List<ExchangeEntityInfo> ExchangeEntityInfos {
			get { return _exchangeEntityInfos; }
			set { _exchangeEntityInfos = value; }
		}			
	}
}
