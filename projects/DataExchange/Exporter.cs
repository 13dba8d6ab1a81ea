/*
 * Exports business objects to an XML file: each object a reader yields is serialized under a root
 * DATA element whose Mode attribute records the kind of export. ExportChanges and ExportAll
 * resolve the object type, build the exchange configuration from a file name or a supplied
 * XmlDocument, open the output through CreateXml, pick a reader and hand everything to ExportData.
 * ExportData walks the reader, raises progress and per-object configuration events, collects
 * picture infos, then closes and saves the file and optionally rewrites it with an XSL stylesheet.
 * OutputFile must be set before an export starts, because CreateXml opens the builder on it; the
 * builder lives in a shared field from CreateXml until ExportData saves and drops it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using System.Data;
using System.Data.SqlClient;
using Quaretix.ValleTra.Misc;
using Quaretix.ValleTra.DataTransfer;
using System.IO;
using System.Xml.Xsl;
using DataExchangeConfig = Quaretix.ValleTra.BusinessLayer.DataExchangeConfig;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// PictureInfos accumulates across successive exports on the same instance, since this class
    /// only adds to it.
    /// </summary>
    public class Exporter
    {
        /// <summary>
        /// Writes XML in one of two modes: streaming writes each element's markup straight to an
        /// XmlTextWriter, while buffered appends elements to an in-memory document that Save writes
        /// out in one go. Elements are always created from the in-memory document, so it doubles as
        /// the element factory when streaming.
        /// </summary>
        class XmlBuilder : IDisposable
        {
            private bool disposed = false;
            private XmlDataDocument _Data = null;
            private XmlWriter _Writer = null;
            /// <summary>
            /// Parent for newly appended elements in buffered mode; it starts at the document
            /// itself and moves down and up through InsertElementAsCurrent and CloseElement.
            /// </summary>
            private XmlNode _CurrentNode = null;
            private string _FileName = null;
            /// <summary>
            /// Number of elements opened with InsertElementAsCurrent and not yet closed; Count only
            /// grows while this is 1, which means inside the root container.
            /// </summary>
            private int _Depth = 0;
            private bool _WriteStarted = false;
            private bool _WriteObjectsImmediately = false;
            private int _Count = 0;

            public XmlBuilder(string FileName, bool WriteObjectsImmediately)
            {
                this._Data = new XmlDataDocument();
                this._CurrentNode = this._Data;
                this._FileName = FileName;
                this._WriteObjectsImmediately = WriteObjectsImmediately;
                // In streaming mode the output file is created or overwritten as soon as the
                // builder is constructed.
                if (this._WriteObjectsImmediately) this._Writer = new XmlTextWriter(FileName, Encoding.UTF8);
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public int Count
            {
                get { return _Count; }
            }

            private void ThrowDisposed()
            {
                throw new ObjectDisposedException("XmlBuilder(filename=" + this._FileName + ")");
            }

            public XmlElement CreateElement(string ElementName)
            {
                if (disposed)
                    ThrowDisposed();
                return this._Data.CreateElement(ElementName);
            }

            public XmlAttribute CreateAttribute(string AttrName)
            {
                if (disposed)
                    ThrowDisposed();
                return this._Data.CreateAttribute(AttrName);
            }

            public void InsertElement(XmlElement Element)
            {
                _WriteStarted = true;
                if (disposed)
                    ThrowDisposed();
                // The root DATA element is inserted at depth 0, so it is not counted; each object
                // element inserted after it, at depth 1, is counted.
                if (this._Depth == 1) this._Count++; // pocet poli za elementem s depth 2 = type element
                if (this._WriteObjectsImmediately)
                {
                    // The element is not attached to the document here, so its markup is emitted
                    // once and then left to the caller.
                    this._Writer.WriteRaw(Element.OuterXml);
                }
                else this._CurrentNode.AppendChild(Element);
            }

            public void InsertElementAsCurrent(XmlElement Element)
            {
                _WriteStarted = true;
                if (disposed)
                    ThrowDisposed();
                if (this._Depth == 1) this._Count++; // pocet poli za elementem s depth 2 = type element
                if (this._WriteObjectsImmediately)
                {
                    // Writes the start tag, the attributes and any existing children, but leaves
                    // the element open so that later InsertElement calls nest inside it; the end
                    // tag comes from CloseElement or Save.
                    this._Writer.WriteStartElement(Element.Name);
                    foreach (XmlAttribute item in Element.Attributes)
                        this._Writer.WriteAttributeString(item.Name, item.Value);
                    foreach (XmlNode item in Element.ChildNodes)
                        this._Writer.WriteRaw(item.OuterXml);
                }
                else
                {
                    this._CurrentNode.AppendChild(Element);
                    // Later inserts are appended under this element until CloseElement moves back
                    // to its parent.
                    this._CurrentNode = Element;
                }
                _Depth++;
            }

            public void CloseElement()
            {
                if (disposed)
                    ThrowDisposed();
                // At depth 0 an extra CloseElement does nothing, so a surplus call neither writes
                // a stray end tag nor walks above the document.
                if (this._Depth > 0)
                {
                    if (this._WriteObjectsImmediately)
                        this._Writer.WriteEndElement();
                    else
                        this._CurrentNode = this._CurrentNode.ParentNode;
                    _Depth--;
                }
            }

            /// <summary>
            /// Finishes the output and then disposes the builder, so a builder is single-use; Count
            /// stays readable because Dispose does not reset it.
            /// </summary>
            public void Save()
            {
                if (this._WriteObjectsImmediately)
                {
                    // Closes whatever is still open; after ExportData has already called
                    // CloseElement on the root, depth is 0 and the loop runs no times.
                    while (this._Depth > 0)
                    {
                        this._Writer.WriteEndElement();
                        this._Depth--;
                    }
                    this._Writer.Close();
                }
                else
                {
                    this._Data.Save(this._FileName);
                }
                this.Dispose();
            }

            /// <summary>
            /// The writer is closed only on the disposing path, because the finalizer path must not
            /// touch other managed objects; closing a streaming writer flushes what has been
            /// written so far.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        // Free other state (managed objects).
                        if (this._Writer != null) this._Writer.Close();
                        this._Data = null;
                        this._Writer = null;
                        this._CurrentNode = null;
                    }
                    disposed = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            ~XmlBuilder()
            {
                Dispose(false);
            }
        }

        public class InitEventArgs : EventArgs
        {
            private int _Count = 0;
            private BasicCollection _Collection = null;

            public InitEventArgs(int count) { _Count = count; }
            public InitEventArgs(int count, BasicCollection Collection) { _Count = count; _Collection = Collection; }

            public int Count { get { return _Count; } }
            public BasicCollection collection { get { return _Collection; } }
        }

        /// <summary>
        /// ExportConfig is settable so that a BeforeExportXml handler can swap the configuration
        /// used for a single object; Index is that object's position in the reader.
        /// </summary>
        public class ExportConfigEventArgs : EventArgs
        {
            private DataExchangeConfig.ExchConfig _ExportConfig = null;
            private int _Index = 0;

            public ExportConfigEventArgs(DataExchangeConfig.ExchConfig configuration) { _ExportConfig = configuration; }
            public ExportConfigEventArgs(DataExchangeConfig.ExchConfig configuration, int index) { _ExportConfig = configuration; _Index = index; }

            public DataExchangeConfig.ExchConfig ExportConfig 
            {   get { return _ExportConfig; }
                set { _ExportConfig = value; }
            }
            public int index 
            {
                get { return _Index; }
            }
        }
        private BusinessCore _BusinessCore = null;
        private string _ExportConfig = null;
        private bool _WithPictures = true;
        private XmlBuilder _XmlBuilder = null;
        private string _ActiveNode = null;
        private string _ExchangeID = null;
        /// <summary>
        /// Filled from the client preparation procedure in PrepareExport and passed as the start
        /// date in the ES preparation procedure.
        /// </summary>
        private DateTime _LastModifiedDate;
        private bool _AppliedFilter;
        private EnumExchangeMode _Mode;
        private XmlDocument _ExportDocument = null; // if == null then file is used to read configuration
        private string _XslTransformFile = string.Empty;

        public Exporter(BusinessCore inBusinessCore)
        {
            _BusinessCore = inBusinessCore;
        }

        public bool WithPictures
        {
            get { return _WithPictures; }
            set { _WithPictures = value; }
        }

        public string ExportConfig
        {
            get { return _ExportConfig; }
            set { _ExportConfig = value; }
        }

        public XmlDocument ExportDocument
        {
            get { return _ExportDocument; }
            set { _ExportDocument = value; }
        }

        /// <summary>
        /// File of stylesheet to for transformation - if it is empty transformation is not processed
        /// </summary>
        public string XslTransformFile
        {
            get { return _XslTransformFile; }
            set { _XslTransformFile = value; }
        }

        /// <summary>
        /// If true - object are written as they come, container has no attributes
        /// If false - container has attributes, whole container is written at beginning
        /// </summary>
        private bool _WriteObjectsImmediately = true;
        public bool WriteObjectsImmediately
        {
            get { return _WriteObjectsImmediately; }
            set { _WriteObjectsImmediately = value; }
        }

        /// <summary>
        /// selected nodes in configuration tree
        /// what gets exported
        /// </summary>
        public string ActiveNode
        {
            get { return _ActiveNode; }
            set { _ActiveNode = value; }
        }

        /// <summary>
        /// ID of exchange for server mode
        /// </summary>
        public string ExchangeID
        {
            get { return _ExchangeID; }
            set { _ExchangeID = value; }
        }
        /// <summary>
        /// datum posledni modifikace
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return _LastModifiedDate; }
            set { _LastModifiedDate = value; }
        }

        public void PrepareExport()
        {
            PrepareExport(false);
        }

        /// <summary>
        /// Server mode passes the exchange ID and the session's nest ID and ignores ES. On a
        /// client, ES passes LastModifiedDate as the start date; otherwise the procedure's result
        /// supplies a new LastModifiedDate. ExportChanges calls this only in server mode.
        /// </summary>
        public void PrepareExport(bool ES)
        {
            if (_BusinessCore.ServerMode)
            {
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@strExchangeID", ExchangeID);
                parameters[1] = new SqlParameter("@intNestID", _BusinessCore.UserSession.UserNest.IDNest);
                _BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.StoredProcedure, "sp_prepare_changeobjects_server", parameters);
            }
            else
            {   
                if (ES)
                {
                    SqlParameter[] parameters = new SqlParameter[1];
                    parameters[0] = new SqlParameter("@datFrom", LastModifiedDate);
                    _BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.StoredProcedure, "sp_prepare_changeobjects_client_for_es", parameters);
                }
                else
                {
                    SqlDataReader reader = _BusinessCore.DBEngineMod.ExecuteReader(CommandType.StoredProcedure, "sp_prepare_changeobjects_client", null);
                    reader.Read();
                    // Takes the first column of the first returned row as the modification date.
                    _LastModifiedDate = reader.GetDateTime(0);
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        public bool AppliedFilter
        {
            get { return _AppliedFilter; }
            set { _AppliedFilter = value; }
        }

        /// <summary>
        /// Mode values: a change export gives bind_changes or changes; a full export gives bind or
        /// changes when a filter is applied, and bind or all otherwise. For example, isChange
        /// false, AppliedFilter true and isBind false gives changes. The root is made current so
        /// that every object element lands inside it and counts toward Count.
        /// </summary>
        public void CreateXml(bool isChange, bool isBind)
        {
            // Takes the streaming setting at this moment; changing WriteObjectsImmediately later
            // does not affect a builder already created.
            _XmlBuilder = new XmlBuilder(_OutputFile, _WriteObjectsImmediately);
            XmlElement Data = _XmlBuilder.CreateElement("DATA");
            XmlAttribute Mode = _XmlBuilder.CreateAttribute("Mode");
            if (isChange)
                Mode.Value = isBind ? "bind_changes" : "changes";
            else
            {
                if (AppliedFilter)
                    Mode.Value = isBind ? "bind" : "changes";
                else
                    Mode.Value = isBind ? "bind" : "all";
            }
            Data.Attributes.Append(Mode);
            _XmlBuilder.InsertElementAsCurrent(Data);		
        }

        public EnumFinishState ExportChanges(DateTime From, string ISObjectTypeConfig)
        {
            if (_BusinessCore.ServerMode)
                PrepareExport();

            _Mode = EnumExchangeMode.CHANGES;

            List<DefaultProps> Container;
            ISObjectType options = StaticFuncs.GetIsObjectType(_BusinessCore, ISObjectTypeConfig, out Container);
            // The check comes before CreateXml, so an unknown object type fails before any output
            // file is opened.
            if (options == null) throw new EISObjectTypeNotExists(ISObjectTypeConfig);

            DataExchangeConfig.ExchConfig cfg;
            // Without a supplied document, ExportConfig is used as the configuration source
            // together with the active node.
            if (_ExportDocument == null) cfg = new DataExchangeConfig.ExchConfig(ExportConfig, _ActiveNode);
            else cfg = new DataExchangeConfig.ExchConfig(ExportDocument, _ActiveNode);

            CreateXml(true, cfg.Bind);
            ChangeReader reader;
            // A bound configuration drives the change reader directly; otherwise the reader works
            // from the type's primary key and the From date.
            if (cfg.Bind)
            {
                reader = new ChangeReader(cfg, _BusinessCore, From, options.PrimaryKey, Container);
            }
            else reader = new ChangeReader(_BusinessCore, From, options.PrimaryKey, Container);

            // The handler receives the same cfg object that ExportData uses, so changes to its
            // members take effect; assigning a new ExportConfig on these args does not, because
            // the local cfg is what gets passed on.
            if (OnReadConfig != null)
                OnReadConfig(new ExportConfigEventArgs(cfg));

            // Each object's element is named after the configuration root item's Property.
            return ExportData(reader, cfg, cfg.RootItem.Property);
        }

        public EnumExchangeMode Mode
        {
            get { return _Mode; }
        }

        /// <summary>
        /// ISObjectTypeConfig can be propId or signature of ISObjectType
        /// </summary>
        /// <param name="ISObjectTypeConfig"></param>
        /// <returns></returns>
        public EnumFinishState ExportAll(string ISObjectTypeConfig)
        {
            // Unlike ExportChanges, nothing is prepared on the server first, and Mode is set
            // before the type check.
            List<DefaultProps> Container;
            ISObjectType options = StaticFuncs.GetIsObjectType(_BusinessCore, ISObjectTypeConfig, out Container);
            _Mode = EnumExchangeMode.ALL;

            if (options == null) throw new EISObjectTypeNotExists(ISObjectTypeConfig);

            DataExchangeConfig.ExchConfig cfg;
            if (_ExportDocument == null) cfg = new DataExchangeConfig.ExchConfig(ExportConfig, _ActiveNode);
            else cfg = new DataExchangeConfig.ExchConfig(_ExportDocument, _ActiveNode);

            CreateXml(false, cfg.Bind);
            AllItemsReader reader;
            if (cfg.Bind)
                reader = new AllItemsReader(cfg, _BusinessCore, Container);
            else reader = new AllItemsReader(options.PrimaryKey, _BusinessCore, Container);

            if (OnReadConfig != null)
                OnReadConfig(new ExportConfigEventArgs(cfg));
            return ExportData(reader, cfg, cfg.RootItem.Property);
        }
        /// <summary>
        /// A single instance is reused for every progress report of one export, so Position is
        /// overwritten each time.
        /// </summary>
        public class ExportEventArgs : EventArgs
        {
            private int _Position = 0;
            private bool _Cancel = false;

            public bool Cancel
            {
                get { return _Cancel; }
                set { _Cancel = value; }
            }

            public ExportEventArgs(int position) { _Position = position; }

            public int Position
            {
                get { return _Position; }
                set { _Position = value; }
            }
        }

        public delegate void ChangeExchangeConfig(ExportConfigEventArgs args);
        public event ChangeExchangeConfig OnReadConfig;
  
        public delegate void Export(ExportEventArgs args);
        public event Export OnExport;

        public delegate void InitExport(InitEventArgs args);
        public event InitExport OnInitExport;

        /// <summary>
        /// Raised once per object with fresh arguments; ExportData subscribes the reader's own
        /// handler for the length of the export.
        /// </summary>
        public event ChangeExchangeConfig BeforeExportXml;

        private string _TransformData;
        /// <summary>
        /// returns transformed data in case schema transformation was enabled
        /// </summary>
        public string TransformData
        {
            get { return _TransformData; }
        }

        /// <summary>
        /// The stylesheet is loaded before the output is moved, so a stylesheet that fails to load
        /// leaves the saved file in place. The output is renamed to a temporary file, transformed
        /// back into the original path and the temporary file removed.
        /// </summary>
        private void TransformXml()
        {
            XslCompiledTransform transfrom = new XslCompiledTransform();
            transfrom.Load(_XslTransformFile);

            // rename output to tmp
            string tmpFile = _OutputFile + ".tmp";
            // File.Move fails when the destination exists, so a leftover temporary file is removed
            // first.
            if (File.Exists(tmpFile))
                File.Delete(tmpFile);
            File.Move(_OutputFile, tmpFile);

            // Both using blocks close the reader and writer before the temporary file is deleted.
            using (XmlReader reader = new XmlTextReader(tmpFile))
            {
                using(XmlWriter writer = new XmlTextWriter(this._OutputFile, Encoding.UTF8))
                {
                    transfrom.Transform(reader, writer);
                }
            }
            // remove temporary file
            File.Delete(tmpFile);
        }
        private string _OutputFile;
        public string OutputFile
        {
            get { return _OutputFile; }
            set { _OutputFile = value; }
        }

        private List<PictureInfo> _PictureInfos = new List<PictureInfo>();
        public List<PictureInfo> PictureInfos
        {
            get { return _PictureInfos; }
        }

        /// <summary>
        /// Only entries whose Path equals string.Empty are dropped; a null Path still passes the
        /// comparison and is kept.
        /// </summary>
        private void InsertPictureInfo(BaseBusinessObject busObject)
        {
            PictureInfo[] pictureInfos = busObject.GetPictureInfos();
            if (pictureInfos != null)
            {
                foreach (PictureInfo i in pictureInfos)
                {
                    if (i.Path != string.Empty)
                    {
                        this._PictureInfos.Add(i);
                    }
                }
            }
        }

        private bool _IsertedMode;
        /// <summary>
        /// Urcuje zda se budou exportovat pouze nove vkladane objekty
        /// ServerUpdating = DateTime.MinValue
        /// </summary>
        public bool InsertedMode
        {
            get { return _IsertedMode; }
            set { _IsertedMode = value; }
        }

        /// <summary>
        /// Returns false only when InsertedMode is on and the object is an ISObjectBase whose
        /// ServerUpdating differs from DateTime.MinValue; every other object is exported.
        /// </summary>
        private bool CheckInsertedMode(BaseBusinessObject bO)
        {
            bool ret = true;
            if (InsertedMode)
            {
                if ((bO is ISObjectBase) && ((bO as ISObjectBase).ISObject.ServerUpdating != DateTime.MinValue)) ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Drives the export loop and assumes CreateXml has already opened the builder with the
        /// root element current.
        /// </summary>
        private EnumFinishState ExportData(IObjectReader dataReader, DataExchangeConfig.ExchConfig cfg, string name)
        {
            if (OnInitExport != null)
                OnInitExport(new InitEventArgs(dataReader.Count, dataReader.Collection));

            // When the cache is enabled it is replaced by a new, disabled manager, and this method
            // never turns it back on.
            if (_BusinessCore.Cache.Enabled)
            {
                _BusinessCore.Cache = new Misc.Cache.CacheManager();
                _BusinessCore.Cache.Enabled = false;
            }

            BaseBusinessObject busObject;
            XmlElement element;
            ExportEventArgs evtArgs = new ExportEventArgs(0);

            // vyreseni zmeny transexchangeconfig pri exportu
            BeforeExportXml += new ChangeExchangeConfig(dataReader.ChangeExchangeConfig);
            // Time of the last progress report, used to throttle OnExport.
            DateTime lastSend = DateTime.Now;

            for (int i = 0; i < dataReader.Count; i++)
            {
                try
                {
                    // An exception here or anywhere later in the iteration, including in event
                    // handlers, is caught below and rethrown with the item index.
                    busObject = dataReader.GetObject(i);
                    if (this.CheckInsertedMode(busObject))
                    {
                        element = _XmlBuilder.CreateElement(name);
                        // Fresh arguments per object mean a configuration swapped for one object
                        // does not carry over to the next.
                        ExportConfigEventArgs e = new ExportConfigEventArgs(cfg, i);
                        if (BeforeExportXml != null)
                            BeforeExportXml(e);
                        // Serialization uses the possibly replaced configuration from the event
                        // arguments, not cfg.
                        busObject.ToXml(element, e.ExportConfig.RootItem);
                        _XmlBuilder.InsertElement(element);
                        if (_WithPictures)
                        {
                            // Pictures are collected only for ISObjectBase objects that are not
                            // marked deleted.
                            ISObjectBase ISobj = busObject as ISObjectBase;
                            if (ISobj != null)
                            {
                                if (!ISobj.ISObject.IsDeleted)
                                {
                                    this.InsertPictureInfo(busObject);
                                }
                            }
                        }

                        element = null;
                        // Only exported objects are released; objects skipped by CheckInsertedMode
                        // are not cleared here.
                        dataReader.ClearItemFromMemory(i);
                    }
                    // Reports when i is a multiple of 256 (i & 255 == 0), e.g. 0, 256 or 512, or
                    // when more than half a second has passed; skipped objects still advance the
                    // position.
                    if (OnExport != null && ((i & 255) == 0 || System.DateTime.Now.Subtract(lastSend).TotalSeconds > 0.5))
                    {
                        evtArgs.Position = i;
                        OnExport(evtArgs);
                        // A cancel returns before Save; the builder is disposed so the file is
                        // closed, though in streaming mode it stays incomplete.
                        if (evtArgs.Cancel)
                        {
                            // Removing a new delegate with the same target and method detaches the
                            // earlier subscription, because delegates compare equal by target and
                            // method.
                            BeforeExportXml -= new ChangeExchangeConfig(dataReader.ChangeExchangeConfig);
                            _XmlBuilder.Dispose();
                            return EnumFinishState.CANCELLED;
                        }
                        lastSend = DateTime.Now;
                    }
                }
                catch (Exception ex)
                {
                    // The builder is disposed so the file is released before the wrapped
                    // exception, which keeps the original as inner exception, propagates.
                    BeforeExportXml -= new ChangeExchangeConfig(dataReader.ChangeExchangeConfig);
                    _XmlBuilder.Dispose();
                    throw new Exception("ItemID " + i.ToString() + ": " + ex.Message, ex);
                }
            }
            // odhlaseni zvysi ExchangeConfig pri exportu
            BeforeExportXml -= new ChangeExchangeConfig(dataReader.ChangeExchangeConfig);
            // posledni progress hlaseni
            if (OnExport != null)
            {
                // The final report uses Count, so listeners see completion; Cancel is not
                // consulted at this point.
                evtArgs.Position = dataReader.Count;
                OnExport(evtArgs);
            }
            //zavreni kontejneru
            _XmlBuilder.CloseElement();
            // ulozeni xml
            _XmlBuilder.Save();  

            // Read after Save, which works because Count survives the builder's disposal.
            _OutputCount = _XmlBuilder.Count;
            // The next export creates a new builder in CreateXml.
            this._XmlBuilder = null;

            _BusinessCore.ClearCollectionStore();
            // The transform rewrites the file saved just above.
            if (_XslTransformFile != string.Empty)
                TransformXml();

            _BusinessCore.ClearColumnMappingTable();

            return EnumFinishState.SUCCESS;
        }

        /// <summary>
        /// Counts the object elements actually written, so objects skipped in inserted mode are
        /// excluded: 10 read with 3 skipped gives 7.
        /// </summary>
        private int _OutputCount = 0;
        public int OutputCount
        {
            get { return _OutputCount; }
        }
    }
}
