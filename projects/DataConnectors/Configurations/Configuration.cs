/*
 * Holds the whole connector setup as one XML-serializable object graph rooted at a
 * ConfigurationFile element. It covers the import and export channels, log settings, transfer
 * rules, a default relation database, preferences and six value mapping lists. The constructor
 * fills every section with an empty instance, so a file that omits a section still yields non-null
 * properties after deserialization. Preferences are reached either by name through getPreference
 * or through wrapper objects built over the PreferenceSection list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Quaretix.ValleTra.DataConnectors.Log;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors.Configurations {
    [XmlRoot(ElementName = "ConfigurationFile")]
    public sealed class Configuration {
        /// <summary>
        /// Format string for a configuration file name; string.Format with "Shop" gives
        /// "Shop.config.xml".
        /// </summary>
        public const String NamePattern = "{0}.config.xml";

        private String _path;
        private List<StandaloneConfiguration> _standaloneConfigurations;
        private Runtime _runtime;
        private LogService _logService;
        private Channels _channels;
        private List<Preference> _preferenceSection;
        private List<Mapping> _paymentTypesMapping;
        private List<Mapping> _rateTypesMapping;
        private List<Mapping> _countryMapping;
        private List<Mapping> _pricelistMapping;
        private List<Mapping> _currencyMapping;
        private List<Mapping> _orderStateMapping;
        private XmlRelationDatabase _defaultRelationDatabase;
        private PreferenceWraper _preferenceWraper;
        private TransferRulesSetting _transferRulesSetting;

        /// <summary>
        /// Every section is created here because the XML serializer keeps constructor values for
        /// elements absent from the file. Callers can then read any section without null checks
        /// unless a setter later assigns null.
        /// </summary>
        public Configuration() {
            StandaloneConfigurations = new List<StandaloneConfiguration>();
            Runtime = new Runtime();
            LogService = new LogService();
            Channels = new Channels();
            PreferenceSection = new List<Preference>();
            PaymentTypesMapping = new List<Mapping>();
            RateTypesMapping = new List<Mapping>();
            CountryMapping = new List<Mapping>();
            PricelistMapping = new List<Mapping>();
            CurrencyMapping = new List<Mapping>();
            OrderStateMapping = new List<Mapping>();
            DefaultRelationDatabase = new XmlRelationDatabase();
            TransferRulesSetting = new TransferRulesSetting();
        }

        /// <summary>
        /// Kept out of the XML entirely, and only code in this assembly can set it.
        /// </summary>
        [XmlIgnore]
        public string Path {
            get { return _path; }
            internal set { _path = value; }
        }
				

		[StandaloneDisable]        
		[XmlArray]
		public List<StandaloneConfiguration> StandaloneConfigurations {
		    get { return _standaloneConfigurations; }
			set { _standaloneConfigurations = value; }
		}

		
		public Runtime Runtime {
		    get { return _runtime; }
		    set { _runtime = value; }
		}

		
		[XmlElement]
		public LogService LogService {
		    get { return _logService; }
		    set { _logService = value; }
		}

		
		[XmlElement]
		public Channels Channels {
		    get { return _channels; }
		    set { _channels = value; }
		}
				
		
		[XmlArray]
    	public List<Preference> PreferenceSection {
		    get { return _preferenceSection; }
		    set { _preferenceSection = value; }
		}

        
        [XmlElement]
        public TransferRulesSetting TransferRulesSetting {
            get { return _transferRulesSetting; }
            set { _transferRulesSetting = value; }
        }

		
		[XmlElement]
		public XmlRelationDatabase DefaultRelationDatabase {
			get { return _defaultRelationDatabase; }
			set { _defaultRelationDatabase = value; }
		}
				

		/// <summary>
		/// Each mapping list accepts both Mapping and DefaultMapping items. The two XmlArrayItem
		/// attributes let the serializer read and write either element and keep the derived
		/// DefaultMapping type instead of flattening it to Mapping.
		/// </summary>
		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
		[XmlArrayItem(typeof(DefaultMapping))]
		public List<Mapping> PaymentTypesMapping {
		    get { return _paymentTypesMapping; }
		    set { _paymentTypesMapping = value; }
		}
		
		
		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
	    [XmlArrayItem(typeof(DefaultMapping))]
        public List<Mapping> RateTypesMapping {
		    get { return _rateTypesMapping; }
		    set { _rateTypesMapping = value; }
		}
		
		
		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
		[XmlArrayItem(typeof(DefaultMapping))]
		public List<Mapping> CountryMapping {
    		get { return _countryMapping; }
    		set { _countryMapping = value; }
		}
				
		
		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
		[XmlArrayItem(typeof(DefaultMapping))]
	    public List<Mapping> PricelistMapping {
		    get { return _pricelistMapping; }
		    set { _pricelistMapping = value; }
		}

		
		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
		[XmlArrayItem(typeof(DefaultMapping))]		
	    public List<Mapping> CurrencyMapping {
		    get { return _currencyMapping; }
		    set { _currencyMapping = value; }
		}

		[XmlArray]
		[XmlArrayItem(typeof(Mapping))]
		[XmlArrayItem(typeof(DefaultMapping))]
		public List<Mapping> OrderStateMapping {
			get { return _orderStateMapping; }
			set { _orderStateMapping = value; }
		}
		 
		 	
		
		/// <summary>
		/// Built on first read over the PreferenceSection list current at that moment, then cached.
		/// It is not rebuilt if PreferenceSection is replaced afterwards.
		/// </summary>
		public PreferenceWraper PreferenceWraper {
		    get {
                if(_preferenceWraper == null) {
                    _preferenceWraper = new PreferenceWraper(PreferenceSection);
                }
                return _preferenceWraper;
		    }
		}

        /// <summary>
        /// Unlike PreferenceWraper, this creates a new instance on every call and caches nothing. T
        /// must have a public constructor taking the preference list, otherwise
        /// Activator.CreateInstance throws at runtime.
        /// </summary>
        public T GetPreferenceWraper<T>() where T : PreferenceWraper {
            return (T)Activator.CreateInstance(typeof(T), PreferenceSection);
        }

        /// <summary>
        /// Linear search with case-sensitive string equality. Returns null when the section is null
        /// or nothing matches, and with duplicate names the earlier entry wins.
        /// </summary>
        public Preference getPreference(string name) {
            if (PreferenceSection != null) {
                foreach(Preference p in PreferenceSection) {
                    if (p.Name == name) {
                        return p;
                    }
                }
            } 
            
            return null;
        }
    }
}
