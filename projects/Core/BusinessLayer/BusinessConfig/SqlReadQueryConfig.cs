/*
 * Holds the configuration of one named SQL read query. It declares the placeholder tags that query
 * text may contain, plus feature flags for IN operators, language, rights, parameter search and
 * tree queries. It also keeps exchange conditions and the list of tables whose columns the query
 * selects. A query is built with its owning BusinessLayerConfig, optionally loading settings from
 * an XML node, and GenerateFields later uses that config to look up each selected table's business
 * object and build the combined column list. DynSqlConfig derives from this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	//pozor chyba tu mapovanie - kludne mozu existovat 2 rovnake selecty na viacero objektov
	#region SqlSelect
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class SqlReadQueryConfig
	{
		/// <summary>
		/// These are brace-delimited placeholders that query text may contain, such as {WHERE} or
		/// {PAGESIZE}; this class only declares them and does no substitution itself.
		/// </summary>
		public const string TAG_WHERE        = "{WHERE}";
		public const string TAG_ANDWHERE        = "{ANDWHERE}";
		public const string TAG_ORDERBY      = "{ORDERBY}";
		public const string TAG_FIELDS       = "{FIELDS}";
		public const string TAG_CURRENTUSER  = "{CURRENTUSERID}";        
		public const string TAG_PAGESIZE     = "{PAGESIZE}";
		public const string TAG_PAGEINDEX    = "{PAGEINDEX}";
		
		public const string TAG_IDOWNER      = "{IDOWNER}";
		public const string TAG_CURRENTLANG  = "{CURRENTLANGUAGEID}";
		public const string TAG_DEFAULTLANG  = "{DEFAULTLANGUAGEID}";

		public const string TAG_INOPERATOR    = "{INVALUES}";
		
		public const string TAG_ANDEXCHANGECOND    = "{ANDEXCHANGECOND}";
		public const string TAG_WHEREEXCHANGECOND  = "{WHEREEXCHANGECOND}";
		public const string TAG_EXCHANGECOND       = "{EXCHANGECOND}";
		public const string TAG_LASTCHANGE         = "{LASTEXCHANGE}";
		public const string TAG_JOINCHANGETABLE    = "{JOINCHANGETABLE}";
		public const string TAG_CHANGETABLE        = "{CHANGETABLE}";
		public const string TAG_RNDCOND            = "{RNDCOND}";

		public const string TAG_PARAMSEARCH          = "{PARAMSEARCH}";
		
		/// <summary>
		/// Unless loading sets them, the IN operator, language dependence, parameter search and
		/// tree-query flags all start false.
		/// </summary>
		private bool _InOperatorSupported = false;

		public bool InOperatorSupported
		{
			get { return _InOperatorSupported; }
			set { _InOperatorSupported = value; }
		}

		private bool _IsLanguageDepend = false;
		public bool IsLanguageDepend
		{
			get { return _IsLanguageDepend; }
			set { _IsLanguageDepend = value; }
		}

		private bool _ForExchange;
		private string _ExchangeChangesCond; //exchange only changed since given datetime
		private string _ExchangeAllCond; //exchange all after given ID - means where ID is greater than given ID
		private string _JoinToChangeTable; //make inner join in Exchange Changes Select

		public bool ForExchange
		{
			get { return _ForExchange; }
			set { _ForExchange = value; }
		}
		public string ExchangeChangesCond
		{
			get { return _ExchangeChangesCond; }
			set { _ExchangeChangesCond = value; }
		}

		public string ExchangeAllCond
		{
			get { return _ExchangeAllCond; }
			set { _ExchangeAllCond = value; }
		}

		public string JoinToChangeTable
		{
			get { return _JoinToChangeTable; }
			set { _JoinToChangeTable = value; }
		}

		#region Objektove premenne konfigu
		
		private string _Name;
		public string Name
		{
			get{ return _Name;}
			set{ _Name = value;}
		}

		/// <summary>
		/// Rights support is the one flag here that starts true.
		/// </summary>
		private bool _IsRightsSuported = true;
		public bool IsRightSupported
		{
			get{ return _IsRightsSuported;}
			set{ _IsRightsSuported = value;}
		}

		private bool _ParamSearchSuported = false;
		public bool ParamSearchSupported
		{
			get{ return _ParamSearchSuported;}
			set{ _ParamSearchSuported = value;}
		}
		
		/// <summary>
		/// The list is created with the object and has no setter. AddNewSelectedTable appends a
		/// blank SelectedTable, and that table's ObjectType must be set before GenerateFields runs,
		/// because GenerateFields calls ToUpper on it.
		/// </summary>
		private List<SelectedTable> _SelectedTables = new List<SelectedTable>();
		public List<SelectedTable> SelectedTables
		{
			get{ return _SelectedTables;}
		}

		public SelectedTable AddNewSelectedTable()
		{
			SelectedTable newSelectedTable = new SelectedTable();
			_SelectedTables.Add( newSelectedTable );

			return newSelectedTable;
		}
		

		private bool _IsTreeQuery = false;
		public bool IsTreeQuery
		{
			get{ return _IsTreeQuery;}
			set{ _IsTreeQuery = value;}
		}

		#endregion

		public SqlReadQueryConfig( BusinessLayerConfig Config )
		{
			_Config = Config;				
		}

		/// <summary>
		/// Both constructors assign _Config, which GenerateFields needs for its lookups; this one
		/// does so before LoadFromNode runs.
		/// </summary>
		public SqlReadQueryConfig( BusinessLayerConfig Config, XmlNode Node )
		{
			_Config = Config;
			Quaretix.ValleTra.BusinessLayer.BusinessConfig.BusinessLayerConfig.LoadFromNode( this, Node );
		}
        /// <summary>
        /// Generates the column list of all selected tables, each column aliased with the table's prefix.
        /// </summary>
		public string GenerateFields()
		{
			// With no selected tables the result is an empty string. Otherwise each table's own
			// list is joined to the previous one with ",\n".
			StringBuilder boMapping = new StringBuilder();
			BusinessObjectConfig boCfg;
            foreach (SelectedTable seltab in _SelectedTables)
            {
                if (boMapping.Length > 0)
                    boMapping.Append( ",\n" );
                // ObjectType is upper-cased before the lookup, so BusinessObjects must be keyed by
                // upper-case names. For example, tables of type "Order" and "Customer" are looked
                // up as "ORDER" and "CUSTOMER", and the entries found are cast to
                // BusinessObjectConfig.
                boCfg = (BusinessObjectConfig)_Config.BusinessObjects[seltab.ObjectType.ToUpper()];
                boMapping.Append( seltab.GenerateFields(boCfg) );
            }
			return boMapping.ToString();
 		}

		/// <summary>
		/// This field is protected so subclasses such as DynSqlConfig share the same owning
		/// configuration.
		/// </summary>
		protected BusinessLayerConfig _Config;
		
	}
    #endregion


}
