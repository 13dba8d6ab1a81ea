/*
 * Reads the settings of one data-exchange item from an XML configuration. The item is found under
 * the document root by name and becomes the root ExchConfigItem. The XmlDocument constructor also
 * copies many attributes of that node into properties covering import mode, pre-import hooks,
 * transformation settings and the import file name. Any failure while loading or reading is
 * rethrown as EXmlReadExchangeConfig, with an empty message and the original exception as
 * InnerException. ImportModeEnum then works out the effective import mode, either from the
 * ItemImportMode attribute or, failing that, from ImportEnabled and ImportType.
 */
using System;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc.General;
using Quaretix.ValleTra.Misc.Logging;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer.DataExchangeConfig
{
    /// <summary>
    /// The message is always empty, so the cause can be found only in InnerException.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class EXmlReadExchangeConfig : Exception
    {
		public EXmlReadExchangeConfig( Exception e ) : base(string.Empty, e )
		{
    	}
	}
	public class ExchConfig
	{
		/// <summary>
		/// Holds the raw ItemImportMode text; only the XmlDocument constructor sets it, so an
		/// object built from a file name keeps null here.
		/// </summary>
		private string strItemImportMode=null;

		/// <summary>
		/// This overload loads the file and builds only the root item; it reads none of the item's
		/// attributes. Every setting property therefore keeps its default of null or false, and
		/// ImportModeEnum returns NONE because ImportEnabled is false.
		/// </summary>
		public ExchConfig(string FileName, string ItemName)
		{
			XmlDocument XmlConfig= null;
			try 
			{
				XmlConfig= new XmlDocument();
				// Errors from XmlDocument.Load, such as a missing file or malformed XML, are
				// caught below and wrapped like any other failure.
				XmlConfig.Load( FileName );
							
				XmlNode Item = StaticFunctions.GetNode(XmlConfig.DocumentElement, ItemName);
				// The missing-node exception is thrown inside the try block, so it also reaches
				// the caller wrapped in EXmlReadExchangeConfig.
				if (Item==null) throw new System.Exception(string.Format("Node {0} does not exists in Config file {1}", ItemName, FileName));

				_RootItem = new ExchConfigItem( Item );
			}
			catch (System.Exception e)
			{
				throw new EXmlReadExchangeConfig(e);
			}
		}

		public ExchConfigItem.EnumItemImportMode ImportModeEnum
		{
			get
			{
				ExchConfigItem.EnumItemImportMode ret = ExchConfigItem.EnumItemImportMode.NONE;
				// An explicit ItemImportMode wins when its upper-cased text names an enum member.
				// For example, "insert" passes IsDefined as "INSERT" and is then parsed ignoring
				// case, while text that names no member falls through to the rule below.
				if (!string.IsNullOrEmpty(strItemImportMode) && Enum.IsDefined(typeof(ExchConfigItem.EnumItemImportMode), strItemImportMode.ToUpper()))
					ret  = (ExchConfigItem.EnumItemImportMode)Enum.Parse(typeof (ExchConfigItem.EnumItemImportMode), strItemImportMode, true);
				else
				{
					// Without a valid explicit mode, a disabled import gives NONE. Otherwise
					// ImportType "onlyinsert", in any case, gives INSERT, and every other value,
					// including an empty string, gives UPDATE. ImportType is read only in this
					// branch, so it must be non-null whenever ImportEnabled is true.
					if (ImportEnabled)
						ret = ImportType.ToLower()=="onlyinsert"
						      	? ExchConfigItem.EnumItemImportMode.INSERT
						      	: ExchConfigItem.EnumItemImportMode.UPDATE;
				}
				return ret;
			}
		}

		/// <summary>
		/// Unlike the file-name overload, this one takes an already loaded document and reads the
		/// item's attributes before building the root item; its missing-node message names no file.
		/// </summary>
		public ExchConfig(XmlDocument document, string ItemName)
		{
			try 
			{
				XmlNode Item = StaticFunctions.GetNode(document.DocumentElement, ItemName);
				if (Item==null) throw new System.Exception(string.Format("Node {0} does not exists in Config file ", ItemName));
				strItemImportMode = (string) StaticFunctions.GetAttributeValue(Item, "ItemImportMode", typeof(string),string.Empty);
				// When the attribute is absent, ISobjectType falls back to the ItemName argument.
				_ISObjectType = (string) StaticFunctions.GetAttributeValue(Item, "ISobjectType", typeof(string), ItemName);//default ItemName
				_IsDisabled = (bool) StaticFunctions.GetAttributeValue(Item, "IsDisabled", typeof(bool), false);
				_Bind = (bool) StaticFunctions.GetAttributeValue(Item, "Bind", typeof(bool), false);
				_PreImport = (bool) StaticFunctions.GetAttributeValue(Item, "PreImport", typeof(bool), false);
				_PreImportAssembly = (string) StaticFunctions.GetAttributeValue(Item, "PreImportAssembly", typeof(string), string.Empty);
				_PreImportClass  = (string) StaticFunctions.GetAttributeValue(Item, "PreImportClass", typeof(string), string.Empty);
				_PreImportMethod = (string) StaticFunctions.GetAttributeValue(Item, "PreImportMethod", typeof(string), string.Empty);

                SkipIfSourceFileMissing = (bool)StaticFunctions.GetAttributeValue(Item, "SkipIfSourceFileMissing", typeof(bool), false);

				// ImportEnabled starts true here, whereas the file-name constructor leaves it
				// false; with it true and no valid ItemImportMode, ImportModeEnum yields INSERT or
				// UPDATE.
				ImportEnabled = (bool)StaticFunctions.GetAttributeValue(Item, "ImportEnabled", typeof(bool), true);
					//for hard disable import
				ExportFilesDisabled = (bool)StaticFunctions.GetAttributeValue(Item, "ExportFilesDisabled", typeof(bool), false);
				ImportType = (string)StaticFunctions.GetAttributeValue(Item, "ImportType", typeof(string), string.Empty);

				// Transformation settings
				Transformation = (bool)StaticFunctions.GetAttributeValue(Item, "Transformation", typeof(bool), false);
				TransformationFile = (string)StaticFunctions.GetAttributeValue(Item, "TransformationFile", typeof(string), string.Empty);
				TransformationSchema = (string)StaticFunctions.GetAttributeValue(Item, "TransformationSchema", typeof(string), string.Empty);
				TransformationAssembly = (string)StaticFunctions.GetAttributeValue(Item, "TransformationAssembly", typeof(string), string.Empty);
				TransformationExtensionObjectType = (string)StaticFunctions.GetAttributeValue(Item, "TransformationExtensionObjectType", typeof(string), string.Empty);
				TransformationExtensionObjectNamespace = (string)StaticFunctions.GetAttributeValue(Item, "TransformationExtensionObjectNamespace", typeof(string), string.Empty);
				TransformationParameterName = (string)StaticFunctions.GetAttributeValue(Item, "TransformationParameterName", typeof(string), string.Empty);
				TransformationParameterNamespace = (string)StaticFunctions.GetAttributeValue(Item, "TransformationParameterNamespace", typeof(string), string.Empty);
				TransformationParameterValue = (string)StaticFunctions.GetAttributeValue(Item, "TransformationParameterValue", typeof(string), string.Empty);
				TransformationParameterType = (string)StaticFunctions.GetAttributeValue(Item, "TransformationParameterType", typeof(string), string.Empty);

				// When the IMPORTFile attribute is absent, the import file name falls back to the
				// XML node's element name.
				XmlFile = (string)StaticFunctions.GetAttributeValue(Item, "IMPORTFile", typeof(string), Item.Name);

				// The root item is built only after every attribute has been read; if building it
				// throws, the whole constructor fails with EXmlReadExchangeConfig.
				_RootItem = new ExchConfigItem( Item );
			}
			catch (System.Exception e)
			{
				throw new EXmlReadExchangeConfig(e);
			}
		}

		private string _XmlFile;
		public string XmlFile
		{ get => _XmlFile;
			set => _XmlFile = value;
		}

		private bool _SkipIfSourceFileMissing;
        public bool SkipIfSourceFileMissing
		{ get => _SkipIfSourceFileMissing;
			set => _SkipIfSourceFileMissing = value;
		}


		private bool _ImportEnabled;
        public bool ImportEnabled
		{ get => _ImportEnabled;
			set => _ImportEnabled = value;
		}

		private bool _ExportFilesDisabled;
		public bool ExportFilesDisabled
		{ get => _ExportFilesDisabled;
			set => _ExportFilesDisabled = value;
		}

		private string _ImportType;
		public string ImportType
		{ get => _ImportType;
			set => _ImportType = value;
		}

		private bool _Transformation;
		public bool Transformation
		{ get => _Transformation;
			set => _Transformation = value;
		}

		private string _TransformationFile;
		public string TransformationFile
		{ get => _TransformationFile;
			set => _TransformationFile = value;
		}

		private string _TransformationSchema;
		public string TransformationSchema
		{ get => _TransformationSchema;
			set => _TransformationSchema = value;
		}

		private string _TransformationAssembly;
		public string TransformationAssembly
		{ get => _TransformationAssembly;
			set => _TransformationAssembly = value;
		}

		private string _TransformationExtensionObjectType;
		public string TransformationExtensionObjectType
		{ get => _TransformationExtensionObjectType;
			set => _TransformationExtensionObjectType = value;
		}

		private string _TransformationExtensionObjectNamespace;
		public string TransformationExtensionObjectNamespace
		{ get => _TransformationExtensionObjectNamespace;
			set => _TransformationExtensionObjectNamespace = value;
		}

		private string _TransformationParameterName;
		public string TransformationParameterName
		{ get => _TransformationParameterName;
			set => _TransformationParameterName = value;
		}

		private string _TransformationParameterNamespace;
		public string TransformationParameterNamespace
		{ get => _TransformationParameterNamespace;
			set => _TransformationParameterNamespace = value;
		}

		private string _TransformationParameterValue;
		public string TransformationParameterValue
		{ get => _TransformationParameterValue;
			set => _TransformationParameterValue = value;
		}

		private string _TransformationParameterType;
		public string TransformationParameterType
		{ get => _TransformationParameterType;
			set => _TransformationParameterType = value;
		}

		/// <summary>
		/// Bind, IsDisabled and ISObjectType have no setters; only the XmlDocument constructor sets
		/// them.
		/// </summary>
		private bool _Bind;
		public bool Bind{get{return _Bind;}}

		private bool _IsDisabled;
		public bool IsDisabled{get{return _IsDisabled;}}
		
		private string _ISObjectType;
		public string ISObjectType{get{return _ISObjectType;}}
		
		private string _PreImportAssembly;
		public string PreImportAssembly
		{
			get { return _PreImportAssembly; }
			set { _PreImportAssembly = value; }
		}
		private bool _PreImport;
		public bool PreImport
		{
			get { return _PreImport; }
			set { _PreImport = value; }
		}

		private string _PreImportClass;
		public string PreImportClass
		{
			get { return _PreImportClass; }
			set { _PreImportClass = value; }
		}

		private string _PreImportMethod;
		public string PreImportMethod
		{
			get { return _PreImportMethod; }
			set { _PreImportMethod = value; }
		}

		private ExchConfigItem _RootItem;		
		public ExchConfigItem RootItem
		{
			get{ return _RootItem;}
		}

		private ExchConfigItem[] _ChildItems;
		public ExchConfigItem[]  ChildItems
		{
			get{ return _ChildItems;}
		}
	}
}
