/*
 * Exports each node of the exchange configuration to "<node name>.xml" in the output directory
 * through Exporter, one sub-step per node. Load builds one ObjectTable row per node, in node
 * order. The overridden Next moves _Cursor to the following row, so each exported node (through
 * OnInitExport) and each skipped node must advance the cursor exactly once to keep rows and nodes
 * aligned. Each node is exported in ALL or CHANGES mode. For ES exchanges the changes start from
 * timestamps stored in SVR_GARBAGE, and per-type export times are recorded in _Data.ESLastExports.
 */
namespace Quaretix.ValleTra.DataExchange
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Data.SqlTypes;
  using System.Globalization;
  using System.IO;
  using System.Resources;
  using System.Xml;
  using System.Xml.XPath;
  using System.Xml.Xsl;

  using Quaretix.ValleTra.BusinessLayer;
  using Quaretix.ValleTra.DataConnectors;
  using Quaretix.ValleTra.DataConnectors.Configurations;
  using Quaretix.ValleTra.DataTransfer;
  using Quaretix.ValleTra.Misc.General;
  using Quaretix.ValleTra.Misc.XML;

  /// <summary>
  /// Akce exportu
  /// </summary>
  public class LocalExportAction : BaseExchangeAction {
    private Quaretix.ValleTra.DataTransfer.UserData _Data;
    private BusinessCore _Core;
    private ExchangeConfig _ExchCfg;
    /// <summary>
    /// When set, overrides _Data.ExchangeDirect at the start of ProcessAction.
    /// </summary>
    private EnumExchangeDirect? _ForceDirection;

    private List<MainExchanger.ObjectTable> _Table;
    private List<PictureInfo> _Pictures;
    private bool initRequest = false;

    public LocalExportAction(BusinessCore Core, Quaretix.ValleTra.DataTransfer.UserData data, ExchangeConfig exchCfg) {
      _Core = Core;
      _Data = data;
      _ExchCfg = exchCfg;
    }

    public EnumExchangeDirect? ForceDirection {
      get { return _ForceDirection; }
      set { _ForceDirection = value; }
    }

    protected override void Load() {
      // One sub-step per configuration node, disabled nodes included, because skipped nodes also
      // finish a sub-step.
      _Count = _ExchCfg.Configuration.ChildNodes.Count;
      _Table = CreateObjectTable(_ExchCfg);

      base.Load();
    }

    /// <summary>
    /// Reports the exporter's position without a file name and returns the base Cancel state to the
    /// exporter, so a cancel stops the running export.
    /// </summary>
    private void Export(Exporter.ExportEventArgs args) {
      Progress(args.Position, String.Empty, out _Cancel);
      args.Cancel = Cancel;
    }

    public List<MainExchanger.ObjectTable> Table {
      get { return _Table; }
    }

    public List<PictureInfo> Pictures {
      get { return _Pictures; }
    }

    private List<MainExchanger.ObjectTable> CreateObjectTable(ExchangeConfig exchCfg) {
      List<MainExchanger.ObjectTable> list = new List<MainExchanger.ObjectTable>(exchCfg.Configuration.ChildNodes.Count);
      foreach (XmlNode node in exchCfg.Configuration) {
        MainExchanger.ObjectTable row = new MainExchanger.ObjectTable(node.Name);
        // The node name is passed as the fallback, so a node without Description or DescriptionID
        // shows its own name.
        row.Description   = (string)node.GetAttributeValue("Description", typeof(string), node.Name);
        row.DescriptionID = (string)node.GetAttributeValue("DescriptionID", typeof(string), node.Name);
        list.Add(row);
      }

      return list;
    }

    /// <summary>
    /// ActionName is ignored; the step is named after the current row's ConfigName and its MaxCount
    /// records the count. Each call consumes one row, so more calls than nodes would index past the
    /// end of _Table.
    /// </summary>
    protected override void Next(string ActionName, long Count, out bool Cancel, EnumFinishState PreviousState) {
      Cancel = false;
      _Cursor++;
      _Table[_Cursor].MaxCount = Count;
      RunNext(_Table[_Cursor].ConfigName, Count, out Cancel, PreviousState);
    }

    /// <summary>
    /// The user filter is applied to the collection before the sub-step is opened with the
    /// exporter's count.
    /// </summary>
    public void OnInitExport(Exporter.InitEventArgs args) {
      if (_Data.Filter != null) {
        _Data.Filter.ApplyFilter(args.collection, _Core);
      }

      Next(String.Empty, args.Count, out _Cancel, EnumFinishState.SUCCESS);
    }

    /// <summary>
    /// Reads a stored timestamp from SVR_GARBAGE, parsed with en-US date formatting. A missing row
    /// or an unparseable value yields SqlDateTime.MinValue instead of DateTime.MinValue.
    /// </summary>
    private DateTime ReadLastExportForObject(String key) {
      DateTime result;
      SqlDateTime lastModifiedDate = System.Data.SqlTypes.SqlDateTime.MinValue;
      result = lastModifiedDate.Value;

      String query = "SELECT strValue From [SVR_GARBAGE] WHERE strKEY=@key";
      Object obj1 = _Core.DBEngineMod.ExecuteScalar(CommandType.Text, query, new SqlParameter[] { new SqlParameter("@key", key) });
      if (obj1 != null){
        String s = obj1.ToString();
        if (!DateTime.TryParse(s, CultureInfo.GetCultureInfo("en-US").DateTimeFormat, DateTimeStyles.None, out result)) {
          lastModifiedDate = System.Data.SqlTypes.SqlDateTime.MinValue;
          result = lastModifiedDate.Value;
        }
      }

      return result;
    }

    private DateTime GetLastESExport(String isobjecttype) {
      // An object type "order" reads the key "ES_EXPORT_ORDER".
      return this.ReadLastExportForObject(string.Format("ES_EXPORT_{0}", isobjecttype.ToUpper()));
    }

    public bool IsESExchange {
      get { return _Data.IsEsExchange; }
    }

    protected override EnumFinishState ProcessAction() {
      if (_ForceDirection != null)
        _Data.ExchangeDirect = (int)_ForceDirection;

      EnumFinishState result = EnumFinishState.UNDEFINED;
      Boolean IsInsertedMode = false;
      Exporter exporter = new Exporter(_Core);

      // Recorded before any node is exported.
      exporter.WriteObjectsImmediately = true;

      //aktualizace datumu posledniho exportu (explicitness na zacatek)
      _Data.LastModifiedDate = DateTime.Now;

      exporter.OnInitExport += new Exporter.InitExport(OnInitExport);

      if (_Data.Filter != null)
        exporter.AppliedFilter = true;

      exporter.OnExport += new Exporter.Export(Export);


      // Non-ES exchanges prepare once for all nodes and keep the exporter's modification date. ES
      // exchanges instead prepare per node in CHANGES mode with their own date.
      if (!_Data.IsEsExchange) {
        exporter.PrepareExport();
        _Data.ExportDateTime = exporter.LastModifiedDate;
      }

      exporter.ExportDocument = _ExchCfg.Configuration.OwnerDocument;
      String outputDir = _Data.OutputDir;
      String ISOBJECTTYPE = "";


      // The language is switched only for a positive id; otherwise the core's active language is
      // kept.
      if (_Data.IDSelectedLanguage > 0)
        _Core.ActiveLanguage = _Core.GetLanguage(_Data.IDSelectedLanguage);

      Directory.CreateDirectory(_Data.OutputDir);
      if (_Data.ZipOutputDir != null)
        Directory.CreateDirectory(_Data.ZipOutputDir);

      // Cancellation is checked before each node, so a cancel raised during the last node is not
      // seen here.
      foreach (XmlNode node in _ExchCfg.Configuration) {
        //exit if process is canceled
        if (Cancel)
          return EnumFinishState.CANCELLED;

        initRequest = false;

        exporter.OutputFile = Path.Combine(outputDir, node.Name + ".xml");
        exporter.ActiveNode = node.Name;
        ISOBJECTTYPE = (string)node.GetAttributeValue("ISOBJECTTYPE", typeof(string), node.Name);
        bool isDisabled = (bool)node.GetAttributeValue("IsDisabled", typeof(bool), false);
        // Pictures are exported only when the user asks for them and the node does not set
        // ExportFilesDisabled.
        exporter.InsertedMode = (bool)node.GetAttributeValue("ExportInserted", typeof(bool), false);
        bool isExportFilesDisabled = (bool)node.GetAttributeValue("ExportFilesDisabled", typeof(bool), false);
        exporter.WithPictures = (_Data.WithPictures && !isExportFilesDisabled);

        if (!isDisabled) {
          EnumExchangeMode mode = _Data.ExchangeMode;

          // A node's ExchangeMode attribute "all" or "changes" (any letter case) overrides the
          // user's mode; any other value keeps it.
          String modeStr = node.GetAttributeValue("ExchangeMode", typeof(string), String.Empty).ToString();
          switch (modeStr.ToUpper()) {
            case "ALL": { mode = EnumExchangeMode.ALL; break; }
            case "CHANGES": { mode = EnumExchangeMode.CHANGES; break; }
          }

          DateTime lastModifiedDate = DateTime.MinValue;
          Boolean esexportPreference = true;
          Boolean ismoneyconnector = false;


          // For ES exchanges of the four order-related types through this connector, ALL is turned
          // into CHANGES without the stored ES date. lastModifiedDate then stays DateTime.MinValue
          // unless the OrderDateTimeIgnoreTo preference raises it, so everything newer than that
          // preference date D is exported.
          if (
           _Data.IsEsExchange && 
           (ISOBJECTTYPE == "ORDER" || 
            ISOBJECTTYPE == "ORDEREDPRODUCT" || 
            ISOBJECTTYPE == "ORDERDELIVERYMETHOD" || 
            ISOBJECTTYPE == "ORDERPAYMENTMETHOD") && 
           _Data.DataConnector != null && _Data.DataConnector.ToString() == "Quaretix.ValleTra.PohodaConnectors.PohodaConnector") {
            if (mode == EnumExchangeMode.ALL) {
              esexportPreference = false;
              mode = EnumExchangeMode.CHANGES;
            }
            ismoneyconnector = true;
          }

          switch (mode) {
            case EnumExchangeMode.ALL: {
                if ((result = exporter.ExportAll(ISOBJECTTYPE)) == EnumFinishState.CANCELLED) {
                  RunFinishSubAction(result);
                  return EnumFinishState.CANCELLED;
                }
                if (result == EnumFinishState.SUCCESS && _Data.IsEsExchange)
                  _Data.ESLastExports[ISOBJECTTYPE.ToUpper()] = DateTime.Now;
                break;
              }

            case EnumExchangeMode.CHANGES: {

                // Non-ES exchanges use the user's DateChanged; for ES exchanges this value is
                // replaced below by the stored last ES export of this type.
                if (esexportPreference)
                  lastModifiedDate = _Data.DateChanged;

                if (_Data.IsEsExchange) {
                  if (esexportPreference) {
                    lastModifiedDate = GetLastESExport(ISOBJECTTYPE);
                    Notes.Add("LastESExportDate_" + ISOBJECTTYPE + "=" + lastModifiedDate.ToString());
                  }

                  if (ismoneyconnector) {
                    Preference OrderDateTimeIgnoreTo = _Data.DataConnector.Configuration.getPreference("OrderDateTimeIgnoreTo");
                    if (OrderDateTimeIgnoreTo != null) {
                      Notes.Add("Pref.OrderDateTimeIgnoreTo=" + OrderDateTimeIgnoreTo.Value.ToString());
                      DateTime dtt;
                      if(DateTime.TryParse(OrderDateTimeIgnoreTo.Value,out dtt)){
                        Notes.Add("Parsed Pref.OrderDateTimeIgnoreTo=" + dtt.ToString());
                        // The preference only moves the start date later, never earlier.
                        if (lastModifiedDate < dtt) {
                          lastModifiedDate = dtt;
                        }
                      }
                    }
                  }

                  Notes.Add("LastModifiedDate=" + lastModifiedDate.ToString());
                  exporter.LastModifiedDate = lastModifiedDate;
                  exporter.PrepareExport(true);
                }

                // After a successful changes export that wrote no objects, the node is marked
                // IsDisabled in the configuration document, which is also the exporter's
                // ExportDocument.
                if ((result = exporter.ExportChanges(lastModifiedDate, ISOBJECTTYPE)) == EnumFinishState.CANCELLED) {
                  RunFinishSubAction(result);
                  return EnumFinishState.CANCELLED;
                }
                if (exporter.OutputCount == 0 && result == EnumFinishState.SUCCESS)
                  node.SetAttributeValue("IsDisabled", true);

                // Recorded only after a successful export, so a failed or aborted node keeps its
                // previous ES export time.
                if (result == EnumFinishState.SUCCESS & _Data.IsEsExchange)
                  _Data.ESLastExports[ISOBJECTTYPE.ToUpper()] = DateTime.Now;

                break;
              }

            // Reached only when the user's mode is neither ALL nor CHANGES and the node gives no
            // override.
            default: throw new EEXchangeModeNotSupported();
          }

          RunFinishSubAction(EnumFinishState.SUCCESS);
        }

        else {
          // A disabled node never triggers Next, so the cursor is advanced here to keep _Table
          // aligned with the configuration nodes.
          _Cursor++;
          _CurrentGuid = _Table[_Cursor].guid;
          RunFinishSubAction(EnumFinishState.SKIPPED);
        }

      }

      // Picture infos gathered across all nodes are handed to the user data once every node is
      // done.
      _Data.DBFileInfos = exporter.PictureInfos;

      return EnumFinishState.SUCCESS;
    }

  }
}
