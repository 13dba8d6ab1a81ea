/*
 * Converts each CSV file described by the import schema into an XML file of DATA rows, driven by
 * transform-object methods called through reflection. ProcessAction picks or creates a transform
 * object for each schema root node and resolves, or if allowed creates, the input file.
 * PrepareTransform then opens the csvReader field and builds the CSVRootNode, and TransformCSVFile
 * reads that same reader row by row. For each row, WriteNode walks the node tree recursively and
 * GetUniqueID maps referenced values to stable IDs, while colls records collection names so
 * MergeXml can fold rows sharing a UniqueID into one element. A row that fails goes to the error
 * table and does not stop the file.
 */
using System;
using System.Collections;
using System.Data;
using LumenWorks.Framework.IO.Csv;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.DataTransfer;
using System.Xml;
using System.IO;
using System.Text;
using Quaretix.ValleTra.Misc.General;
using System.Windows.Forms;
using ZI3DElib;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections.Generic;


namespace Quaretix.ValleTra.DataExchange
{
    #region CSVTransform
    public class CSVTransform : BaseExchangeAction
    {
        private UserData _Data;
        private BusinessCore _Core;
        private ExchangeConfig _ExchCfg;
        /// <summary>
        /// Created by PrepareTransform and read for the current row by TransformCSVFile, WriteNode
        /// and GetUniqueID, so those must run after PrepareTransform for the same file.
        /// </summary>
        private CsvReader csvReader;
        /// <summary>
        /// Names of collection properties written for the current file. It is cleared before rows
        /// are read, and when it is not empty TransformCSVFile merges the output by UniqueID.
        /// </summary>
        StringCollection colls = new StringCollection();
        /// <summary>
        /// název aktuálně zpracovávaného souboru
        /// </summary>
        private string _CurrentCsvFileName;
        /// <summary>
        /// kódová stránka aktuálně zpracovávaného souboru
        /// </summary>
        private Encoding _CurrentCsvFileEncoding;

        //aktivni UniqueID, kvuli error handlingu
        string _CurrentUniqueID;

        /// <summary>
        /// Instance CSV transformačních objektů
        /// </summary>
        private Dictionary<Type, object> transformObjectsCache;

        /// <summary>
        /// Cache pro transformační objekty
        /// </summary>
        private object mainTransformObject = null;
        /// <summary>
        /// Transform object for the current schema root node. It is either the main object, or one
        /// built from the node's own type and shared through transformObjectsCache when the node
        /// asks for sharing.
        /// </summary>
        private object actualTransformObject = null;

        /// <summary>
        /// error tabulka
        /// </summary>
        private ImportErrorTable _ErrorTable;
        
        public CSVTransform(BusinessCore core, UserData data, ExchangeConfig exchangeConfig, ImportErrorTable ErrorTable)
        {
            _Core = core;
            _Data = data;
            _ExchCfg = exchangeConfig;
            this.transformObjectsCache = new Dictionary<Type, object>();
            _ErrorTable = ErrorTable;
        }

        protected override void Load()
        {
            // The progress total is the number of schema root nodes, one per CSV file.
            this._Count = _Data.ImportCSVSchema.DocumentElement.ChildNodes.Count;
            // Created before any file is processed, since row failures are written into it during
            // TransformCSVFile.
            _ErrorTable.Create();
            base.Load();
        }

        protected override EnumFinishState ProcessAction()
        {
            // pokud není dán v konfiguraci konverzní objekt, použije se defaultní:
            Type transformObjectType = typeof(CSVImportConversions);
            // A custom transform type is used only when both the assembly and the type name are
            // configured. GetType is called with throwOnError false, so an unknown type name
            // leaves transformObjectType null and no main transform object is created.
            if (!string.IsNullOrEmpty(_Data.TxtTransformAssembly) && !string.IsNullOrEmpty(_Data.TxtTransformType))
            {
                Assembly assembly = Assembly.Load(_Data.TxtTransformAssembly);
                if (assembly == null) throw new ApplicationException(String.Format("Assembly '{0}' not found.", _Data.TxtTransformAssembly));
                transformObjectType = assembly.GetType(_Data.TxtTransformType, false);
            }

            // Context passed to the main transform object's constructor. The default country and
            // each price list fall back to an empty string when not set.
            ZI3Context zi3Context = new ZI3Context(_Data.LocalInDir, _Data.ImportFromValletra3, _Data.CSVImportPictureFile, _Core.DBEngineMod);
            {
                zi3Context.DefaultCountry = _Core.PriceModule.DefaultCountry == null ? String.Empty : _Core.PriceModule.DefaultCountry.UniqueID;
                zi3Context.PriceCatA = _Core.ImportEndPriceListA == null ? String.Empty : _Core.ImportEndPriceListA.UniqueID;
                zi3Context.PriceCatB = _Core.ImportEndPriceListB == null ? String.Empty : _Core.ImportEndPriceListB.UniqueID;
                zi3Context.PriceCatC = _Core.ImportEndPriceListC == null ? String.Empty : _Core.ImportEndPriceListC.UniqueID;
                zi3Context.PriceCatD = _Core.ImportEndPriceListD == null ? String.Empty : _Core.ImportEndPriceListD.UniqueID;
            }

            if (transformObjectType != null)
            {
                // The type needs a public constructor that takes the context, otherwise
                // CreateInstance throws.
                mainTransformObject = Activator.CreateInstance(transformObjectType, zi3Context);
            }

            EnumFinishState result = EnumFinishState.UNDEFINED;

            // konverze jednotlivých CSV souborů:
            foreach (XmlNode rootNode in _Data.ImportCSVSchema.DocumentElement.ChildNodes)
            {
                // Without a per-node transform type the main object is reused. With one, an
                // instance is built by passing the main object to its constructor.
                string transformAssemblyType = CSVRootNode.GetAttributeTransformObjectType(rootNode);

                if (string.IsNullOrEmpty(transformAssemblyType))
                {
                    // použije se hlavní transformační objekt
                    this.actualTransformObject = this.mainTransformObject;
                } else
                {
                    // memoizace
                    Type type = Type.GetType(transformAssemblyType);
                    // With sharing, one instance per type serves every root node that names it, so
                    // state it gathers carries over between files. Without sharing, each root node
                    // gets a fresh instance.
                    if (CSVRootNode.GetAttributeShareTransformObject(rootNode))
                    {
                        if (!this.transformObjectsCache.ContainsKey(type))
                            this.transformObjectsCache.Add(type, Activator.CreateInstance(type, this.mainTransformObject));
                        this.actualTransformObject = this.transformObjectsCache[type];
                    } else
                    {
                        this.actualTransformObject = Activator.CreateInstance(type, this.mainTransformObject);
                    }
                }

                // vstupní soubor s daty
                String inputFileName = CSVRootNode.GetAttributeInputFile(rootNode);
                // The input path is the input-file attribute if set, otherwise the import-file
                // attribute, taken relative to LocalInDir.
                string csvFileName = Path.Combine(
                    _Data.LocalInDir,
                    (String.IsNullOrEmpty(inputFileName) ?
                    CSVRootNode.GetAttributeImportFile(rootNode) :
                    inputFileName));

                // přednačtení dat pro transformaci
                MethodInfo prepareInput = this.actualTransformObject.GetType().GetMethod("GenerateFile");
                // GenerateFile runs before the existence check, so a file it writes at csvFileName
                // is then read as the input.
                if (prepareInput != null)
                {
                    prepareInput.Invoke(this.actualTransformObject, new object[] { csvFileName });
                }

                // pokud soubor dat neexistuje, vytvoří se výchozí (je-li povoleno)
                bool enableDefaultFile = CSVRootNode.GetAttributeEnableDefaultFileUsage(rootNode);
                bool fileExists = File.Exists(csvFileName);
                // A missing file is created only when default-file usage is enabled. Its content,
                // if any, is written as UTF-8, and empty content gives an empty file.
                if (!fileExists && enableDefaultFile)
                {
                    string defaultFileContent = CSVRootNode.GetAttributeDefaultFileContent(rootNode);
                    using (FileStream defaultFile = File.Create(csvFileName))
                    {
                        if (!string.IsNullOrEmpty(defaultFileContent))
                        {
                            byte[] contentBytes = Encoding.UTF8.GetBytes(defaultFileContent);
                            defaultFile.Write(contentBytes, 0, contentBytes.Length);
                        }
                    }
                    fileExists = true;
                }

                // Files that still do not exist are skipped without a progress step and without
                // affecting the result.
                if (!fileExists)
                    continue;

                // informace o čtené CSV tabulce
                string quote = _Data.TxtExportAttribs.IdiomSeparator;
                QuoteHandlingMethod quoteHandling = QuoteHandlingMethod.Quoted;
                if (this.actualTransformObject != null)
                {
                    MethodInfo csvSettingsMethod = this.actualTransformObject.GetType().GetMethod("initImportTable");
                    if (csvSettingsMethod != null)
                    {
                        // Invoke copies by-ref arguments back into the array, so reading indexes 1
                        // and 2 afterwards picks up values the method set through ref or out
                        // parameters.
                        object[] csvSettingsArgs = { Path.GetFileNameWithoutExtension(csvFileName), quote, quoteHandling };
                        csvSettingsMethod.Invoke(this.actualTransformObject, csvSettingsArgs);
                        quote = (string) csvSettingsArgs[1];
                        quoteHandling = (QuoteHandlingMethod) csvSettingsArgs[2];
                    }
                }

                // parsování specifikace struktury (+sloupce tabulky)
                CSVRootNode csvRootNode = PrepareTransform(rootNode, csvFileName, quote, quoteHandling);

                // One progress step per file, sized by the file's line count including any header
                // line. A cancel here ends the whole action.
                Next(Path.GetFileName(csvFileName), File.ReadAllLines(csvFileName).Length, out _Cancel, EnumFinishState.SUCCESS);
                if (_Cancel)
                    return EnumFinishState.CANCELLED;
                // Output goes to LocalInDir under the import file's base name with .xml, so an
                // import file items.csv gives items.xml.
                EnumFinishState csvFileResult = TransformCSVFile(csvRootNode, csvFileName, Path.Combine(_Data.LocalInDir, Path.GetFileNameWithoutExtension(csvRootNode.ImportFile) + ".xml"));
                // The first file's state is taken as is, and later files change it only when they
                // do not succeed. For example, SUCCESS, WITHERRORS, SUCCESS ends as WITHERRORS.
                if (csvFileResult != EnumFinishState.SUCCESS || result == EnumFinishState.UNDEFINED)
                    result = csvFileResult;
                RunFinishSubAction(csvFileResult);
                // Only ABORT and BROKEN_LICENCE stop the loop; any other state lets the remaining
                // files run.
                if (result == EnumFinishState.ABORT || result == EnumFinishState.BROKEN_LICENCE)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the csvReader field on the file and returns a CSVRootNode built from the schema
        /// node and the column labels. The reader is left open for TransformCSVFile.
        /// </summary>
        private CSVRootNode PrepareTransform(XmlNode rootNode, string csvFileName, string quote, QuoteHandlingMethod quoteHandling)
        {
            // Defaults are a double quote, a backslash escape, a hash comment and a semicolon
            // separator. Only the first character of a configured separator or quote is used, so a
            // separator of ||| becomes |.
            char q = '"';
            char e = '\\';
            char f = '#';
            char s = ';';
            if (_Data.TxtExportAttribs.ColumnSeparator.Length > 0)
                s = _Data.TxtExportAttribs.ColumnSeparator[0];
            if (!string.IsNullOrEmpty(quote))
                q = quote[0];

            // Inicializace CSV reader objektu
            Encoding encoding = StaticFunctions.GetFileEncoding(csvFileName);
            csvReader = new CsvReader(new StreamReader(csvFileName, encoding), _Data.TxtExportAttribs.ColumnLabelsEnabled, s, q, quoteHandling, e, f, true);
            // Rows shorter than the header yield empty strings for the missing fields instead of
            // failing.
            csvReader.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

            // globální log informace pro případ chyby:
            _CurrentCsvFileName = csvFileName;
            _CurrentCsvFileEncoding = encoding;

            string[] fieldHeaders;
            if (_Data.TxtExportAttribs.ColumnLabelsEnabled)
            {
                // Získám hlavičkový sloupec
                fieldHeaders = csvReader.GetFieldHeaders();
            }
            else
            {       //Neexistuje hlavičkový sloupec - nutno vytvořit falešný
                // Without a header row, labels Column0, Column1 and so on are made up to the field
                // count. These match the labels that WriteNode and GetUniqueID build.
                fieldHeaders = new string[csvReader.FieldCount];
                for (int i = 0; i < csvReader.FieldCount; i++)
                {
                    fieldHeaders[i] = "Column" + i.ToString();
                }
            }
            return new CSVRootNode(rootNode, _Core, fieldHeaders);
        }

        /// <summary>
        /// Writes one DATA document for the file, with one raw fragment per CSV row. Returns
        /// SUCCESS, WITHERRORS when any row failed, or SKIPPED when the root node is not bound.
        /// </summary>
        private EnumFinishState TransformCSVFile(CSVRootNode csvRootNode, string inputFile, string outputFile)
        {
            EnumFinishState result = EnumFinishState.UNDEFINED;
            bool wasError = false;

            // Any existing output file is deleted first, so no earlier result remains at that
            // path.
            if (File.Exists(outputFile)) File.Delete(outputFile);
            string pictureProductUniqueIdLabel = null;
            string pictureCandidatesLabel = null;
            // Picture column names are looked up only for Product roots; otherwise
            // initImportTable2 receives two nulls.
            if (csvRootNode.SubType == typeof(Product))
            {
                if (this.actualTransformObject != null)
                {
                    csvRootNode.FindPictureColumnNames(ref pictureProductUniqueIdLabel, ref pictureCandidatesLabel);
                }
            }
            MethodInfo pictureImportMethod = this.actualTransformObject.GetType().GetMethod("initImportTable2");
            if (pictureImportMethod != null)
            {
                pictureImportMethod.Invoke(this.actualTransformObject, new object[] { pictureProductUniqueIdLabel, pictureCandidatesLabel });
            }
            if (csvRootNode.BindEnabled)
            {
                // dále vytvoření objektu XmlWriter, který zapisuje XML do streamu
                XmlWriter writer = new XmlTextWriter(outputFile, Encoding.UTF8);
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("DATA");
                    string mode = null;
                    // With valleTra3 emulation, a mode set on the root node overrides the
                    // configured exchange mode.
                    EnumExchangeMode valleTraMode = _Data.ExchangeMode;
                    if (_Data.ValleTra3Emulation)
                    {
                        // zaslal klient exchange direktivu pro valleTra3 emulaci?
                        if (csvRootNode.ImportModeForValleTra3Emulation.HasValue)
                            valleTraMode = csvRootNode.ImportModeForValleTra3Emulation.Value;
                    }
                    // Changes gives changes and All gives all, or bind_changes and bind when the
                    // root sets bind import mode. Any other mode throws and ends this file.
                    switch (valleTraMode)
                    {
                        case EnumExchangeMode.Changes:
                            mode = (!csvRootNode.SetBindImportMode) ? "changes" : "bind_changes";
                            break;
                        case EnumExchangeMode.All:
                            mode = (!csvRootNode.SetBindImportMode) ? "all" : "bind";
                            break;
                        default:
                            throw new Exception("Unsupported exchange mode: " + _Data.ExchangeMode.ToString());
                    }
                    writer.WriteAttributeString("Mode", mode);

                    colls.Clear();
                    // SetupActualRow is taken from the main object while CanReadRow comes from the
                    // current one, so the main object sees every row even when a per-node object
                    // filters rows.
                    MethodInfo setupMainRow = this.mainTransformObject.GetType().GetMethod("SetupActualRow");
                    MethodInfo canReadRow = this.actualTransformObject.GetType().GetMethod("CanReadRow");
                    while (csvReader.ReadNextRecord())
                    {
                        // Reset so an error is not reported with the previous row's UniqueID.
                        this._CurrentUniqueID = string.Empty;

                        // Each row is written into its own buffer and copied into the document
                        // only after it completes. A row that throws therefore leaves no partial
                        // XML in the output.
                        StringBuilder sbNode = new StringBuilder();
                        XmlWriter writerNode = XmlWriter.Create(sbNode, new XmlWriterSettings() { CloseOutput = true, OmitXmlDeclaration = true });

                        if (setupMainRow != null)
                        {
                            setupMainRow.Invoke(this.mainTransformObject, new object[] { this.csvReader } );
                        }

                        // kontrola, jestli je z transformace vrácen prázdný řádek pokud je, zapíše se prázdný objekt jako row
                        try
                        {
                            bool writeNodeWithData;

                            if (canReadRow != null)
                            {
                                // When CanReadRow exists, a row is written only if it returns
                                // true; when it does not exist, every row is written. A row that
                                // is not written adds nothing to the document.
                                writeNodeWithData = !(bool)canReadRow.Invoke(this.actualTransformObject, new object[] { this.csvReader });
                            } else
                            {
                                writeNodeWithData = false;
                            }

                            if (!writeNodeWithData) // pokud je false, není zapisován prázdný node.
                                WriteNode(csvRootNode, writerNode);
                            writerNode.Close();
                            writer.WriteRaw(sbNode.ToString());
                        } catch (Exception ex)
                        {
                            wasError = true;
                            _ErrorTable.WriteError(ex, _CurrentUniqueID, 0, "CSV transformace", "CSV=" + Path.GetFileName(inputFile) + ":" + (this.csvReader.CurrentRecordIndex + (csvReader.HasHeaders ? 2 : 1)));
                        }
                        // Cancelling stops reading rows, but the document is still closed and a
                        // result is still returned.
                        Progress(csvReader.CurrentRecordIndex, string.Empty, out _Cancel);
                        if (_Cancel)
                        {
                            break;
                        }
                    }
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.WriteEndDocument();
                    if (wasError)
                        result = EnumFinishState.WITHERRORS;
                    else
                        result = EnumFinishState.SUCCESS;
                }
                finally
                {
                    // The writer and the reader are closed even when an exception leaves the loop.
                    writer.Close();
                    csvReader.Dispose();
                }
            }
            else
                result = EnumFinishState.SKIPPED;

            // sloučení xml strukutry
            if (colls.Count > 0) MergeXml(outputFile, colls);
            return result;
        }

        /// <summary>
        /// Returns the UniqueID for the referenced value in column listindex. It is empty when the
        /// value, after any transformation, is empty. Otherwise it is the external ID already
        /// stored for that type, property and value, or a new ID that is stored so later rows with
        /// the same value get the same ID.
        /// </summary>
        private string GetUniqueID(int listindex, string referproperty, string typeName, CSVNode referNode)
        {
            object value = csvReader[listindex];
            bool exchangeData = false;

            if (!string.IsNullOrEmpty(referNode.TransformOperation) && this.actualTransformObject != null)
            {
                MethodInfo customTransformMethod = this.actualTransformObject.GetType().GetMethod(referNode.TransformOperation);
                if (customTransformMethod == null) throw new Exception(string.Format("TransformOperation method {0}.{1}.{2} not exists.",
                    this.actualTransformObject.GetType().AssemblyQualifiedName,
                    this.actualTransformObject.GetType().FullName,
                    referNode.TransformOperation));
                string columnLabel = csvReader.HasHeaders ? csvReader.GetFieldHeaders()[listindex] : "Column" + referNode.Bind.ListIndex.ToString();
                // The last argument is a flag the method may set. When it comes back true, the
                // value is dropped and an empty UniqueID is returned.
                object[] args = { columnLabel, referproperty, value, referNode.SubType, exchangeData };
                value = customTransformMethod.Invoke(this.actualTransformObject, args);
                value = ((bool) args[4] ? string.Empty : Quaretix.ValleTra.Misc.Xml.XmlFormatter.Format(value));
            } else
            {
                // Without a transform operation, the raw text is used unchanged.
                value = ConvertValue(referNode, value.ToString());
            }

            if (string.IsNullOrEmpty(value as string))
                return string.Empty;

            string uid = _Core.GetExternalIDByProperty(typeName, referproperty, value);
            if (String.IsNullOrEmpty(uid))
            {
                // New IDs are GUIDs in N format: 32 hex digits without hyphens.
                uid = Guid.NewGuid().ToString("N");
                _Core.AddExternaIDByProperty(typeName, referproperty, value, uid);
            }
            return uid;
        }

        /// <summary>
        /// Returns the value unchanged. Both callers use it when no transform object or operation
        /// applies.
        /// </summary>
        private string ConvertValue(CSVNode node, string value)
        {
            return value;
        }

        /// <summary>
        /// Writes the XML for one schema node, and recursively its children, for the current CSV
        /// row. Unbound nodes produce nothing, so an empty value has to come from a constant.
        /// </summary>
        private void WriteNode(CSVNode node, XmlWriter writer)
        {
            if (!node.BindEnabled)
            {
                return; //Pokud chci prazdny hodnotu musim si ji nadefinovat jako konstantu
            }

            switch (node.ItemTypeEnum)
            {
                case CSVNode.EnumObjectType.NORMAL:
                    /*
                     * prevod se provede nasledovne
                     *  ConstantValue,
                     *  TransformOperation
                     *  Bind
                     */
                    bool skip = true;
                    string label = null;
                    object value = null;

                    try
                    {
                        // A non-empty constant wins and is written as is. Otherwise a bound column
                        // is read and passed through the transform method. A node with neither
                        // writes nothing, because skip stays true.
                        if (!string.IsNullOrEmpty(node.ConstantValue))
                        {
                            value = node.ConstantValue;
                            skip = false;
                        } else if (node.Bind != null)
                        {
                            label = csvReader.HasHeaders ? csvReader.GetFieldHeaders()[node.Bind.ListIndex] : "Column" + node.Bind.ListIndex.ToString();
                            value = csvReader[node.Bind.ListIndex];

                            // An empty operation is replaced by getField on the node itself, so
                            // that choice sticks for every later row.
                            if (node.TransformOperation == string.Empty)
                                node.TransformOperation = "getField";

                            if (this.actualTransformObject != null)
                            {
                                MethodInfo customTransformMethod = this.actualTransformObject.GetType().GetMethod(node.TransformOperation);
                                if (customTransformMethod == null) throw new Exception(string.Format("TransformOperation method {0}.{1}.{2} not exists.",
                                    this.actualTransformObject.GetType().AssemblyQualifiedName,
                                    this.actualTransformObject.GetType().FullName,
                                    node.TransformOperation));
                                // The method receives the label, element name, raw value, subtype
                                // and skip flag, and can set the flag through its last parameter.
                                // A null flag afterwards counts as false.
                                object[] args = { label, node.XmlNode.Name, value, node.SubType, skip };

                                value = customTransformMethod.Invoke(this.actualTransformObject, args);

                                value = Quaretix.ValleTra.Misc.Xml.XmlFormatter.Format(value);

                                skip = (args[4] != null ? (bool) args[4] : false);
                            } else
                            {
                                value = ConvertValue(node, value.ToString());
                            }
                        }

                        if (!skip)
                            writer.WriteElementString(node.XmlNode.Name.ToUpper(), value != null ? value.ToString() : string.Empty);

                    } catch (Exception e)
                    {
                        // Row and node details are attached to the exception's Data before it is
                        // rethrown unchanged. Each step is wrapped, so a failure while collecting
                        // details, such as a key already present in Data, cannot replace the
                        // original exception.
                        try
                        {
                            e.Data.Add("CsvReader.CurrentRecordIndex", this.csvReader.CurrentRecordIndex);
                            e.Data.Add("CsvReader.FieldCount", this.csvReader.FieldCount);
                            e.Data.Add("CsvReader.HasHeaders", this.csvReader.HasHeaders);
                            e.Data.Add("CsvReader.QuoteHandling", this.csvReader.QuoteHandling);
                            e.Data.Add("CsvReader-FileName", _CurrentCsvFileName);
                            if (_CurrentCsvFileEncoding != null)
                                e.Data.Add("CsvReader-FileEncoding", _CurrentCsvFileEncoding.EncodingName + " (CodePage=" + _CurrentCsvFileEncoding.CodePage + ")");
                            e.Data.Add("CSVName", label);
                            if (value != null)
                                e.Data.Add("Value", value.ToString());
                            e.Data.Add("Node.XmlNode.Name", node.XmlNode.Name);
                            e.Data.Add("Node.TransformOperation", node.TransformOperation);
                            if (node.SubType != null)
                                e.Data.Add("Node.SubType", node.SubType.ToString());
                            e.Data.Add("Node.BindColumn", node.BindColumn);
                            e.Data.Add("Node.BindEnabled", node.BindEnabled);
                            try
                            {
                                string[] fields = new string[this.csvReader.FieldCount];
                                this.csvReader.CopyCurrentRecordTo(fields);

                                // integer indexes from 0 so...
                                for (int i = 0; i < fields.GetLength(0); i++)
                                {
                                    if (fields[i] != null)
                                    {
                                        // Fields are quoted, with inner quotes backslash-escaped,
                                        // and joined by semicolons. For example, fields a"b and c
                                        // become "a\"b";"c".
                                        fields[i] = '"' + fields[i].Replace("\"", "\\\"") + '"';
                                    }
                                }
                                string row = string.Join(";", fields);
                                // Rows of 100000 characters or more are cut to their first 10000
                                // characters.
                                if (row.Length < 100000) // 100kB max (in chars)
                                    e.Data.Add("CsvReader-CurrentRow", row);
                                else
                                    e.Data.Add("CsvReader-CurrentRow", "Size of current row exceeded 10000:" + row.Substring(0, 10000));

                            }
                            catch { }
                        }
                        catch { }
                        throw;
                    }
                    break;

                // Business object nodes write nothing.
                case CSVNode.EnumObjectType.BASEBUSINESSOBJECT:
                    break;

                case CSVNode.EnumObjectType.ISOBJECTBASE:
                    // 1. vytvořím reference UID
                    string uid = string.Empty;
                    // The reference node decides the UniqueID; without one, nothing is written for
                    // this node.
                    if (node.ReferNode != null)
                    {
                        bool skipNode = false;

                        // For a UniqueID column the raw cell is the ID, and a transform operation
                        // may rewrite it. Because skipNode is set to true before the call, the
                        // method must clear the flag to keep the element.
                        if (node.ReferNode is CSVUniqueIDNode)
                        {
                            uid = csvReader[node.ReferNode.Bind.ListIndex];

                            if (this.actualTransformObject != null && node.TransformOperation != string.Empty)
                            {
                                skipNode = true;

                                string referLabel = csvReader.HasHeaders ? csvReader.GetFieldHeaders()[node.ReferNode.Bind.ListIndex] : "Column" + node.ReferNode.Bind.ListIndex.ToString();
                                MethodInfo customTransformMethod = this.actualTransformObject.GetType().GetMethod(node.TransformOperation);
                                if (customTransformMethod == null) throw new Exception("TransformOperation method \"" + this.actualTransformObject.GetType().AssemblyQualifiedName + "." + this.actualTransformObject.GetType().FullName + "." + node.TransformOperation + "\" not exists.");
                                object[] args = { referLabel, node.XmlNode.Name, uid, node.ReferNode.SubType, skipNode };
                                uid = (string) customTransformMethod.Invoke(this.actualTransformObject, args);

                                skipNode = (bool) args[4];
                            }
                        }
                        else
                        {
                            // Other reference columns are mapped to IDs through GetUniqueID, keyed
                            // by the item type name and the refer field.
                            uid = GetUniqueID(node.ReferNode.Bind.ListIndex, node.ReferField, node.ItemType.Name, node.ReferNode);
                        }
                        // Stored so the error table can report this ID if a later step of this row
                        // throws.
                        this._CurrentUniqueID = uid;
                        if (!skipNode)
                        {
                            writer.WriteStartElement(node.XmlNode.Name.ToUpper());
                            if (!string.IsNullOrEmpty(uid))
                                writer.WriteAttributeString("UniqueID", uid);

                            #region write deleted attribute
                            // The deleted marker is read only when the file has headers. The cell
                            // is trimmed and lower-cased, so " TRUE " or "1" marks the record, and
                            // anything else leaves the attribute off.
                            if (!string.IsNullOrEmpty(node.BindDeletedColumn))
                            {
                                if (this.csvReader.HasHeaders)
                                {
                                    int index = node.GetBindDeletedColumnIndex(this.csvReader.GetFieldHeaders());
                                    if (index > -1)
                                    {
                                        string strDeleted = this.csvReader[index].Trim().ToLower();
                                        if (strDeleted == "1" || strDeleted == "true")
                                            writer.WriteAttributeString("Deleted", "true");
                                    }
                                }
                            }
                            #endregion

                            // Children are written only for a non-empty UniqueID. UniqueID and
                            // deleted-record child nodes are never written as elements here.
                            if (uid != string.Empty)
                            {
                                foreach (CSVNode n in node.ChildNodes)
                                {
                                    if(!(n is CSVUniqueIDNode) && !(n is CSVDeletedRecordNode)) // poslední test odstraní problémy s exportem obrázků v historii!
                                    WriteNode(n, writer);
                                }
                            }

                            writer.WriteEndElement();
                        }
                    }
                    break;

                case CSVNode.EnumObjectType.BASICCOLLECTION:
                    // Collection output nests a wrapper named after SubType inside the node-named
                    // element, for example Items holding Item. This lets MergeXml append wrappers
                    // from later rows of the same object.
                    writer.WriteStartElement(node.XmlNode.Name);

                    // wrapper pro data sloučení s existujícím v další iteraci
                    writer.WriteStartElement(node.SubType.Name);

                    foreach (CSVNode n in node.ChildNodes)
                    {
                        if (!(n is CSVUniqueIDNode)) // pokud je firstItem node, neobsahuje CSV objekty, pouze pro sestavení indexu.
                            WriteNode(n, writer);
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    // Each property name is recorded once per file, and any entry makes
                    // TransformCSVFile call MergeXml.
                    if (colls.IndexOf(node.PropertyName) < 0) colls.Add(node.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Rewrites the output file so each UniqueID appears once. The first element with a given
        /// ID, compared case-insensitively, is copied. For later elements with that ID, only the
        /// children selected by each name in colls are added to it.
        /// </summary>
        private void MergeXml(string document, StringCollection colls)
        {
            XmlDocument xd2 = new XmlDocument();
            XmlDocument xd1 = new XmlDocument();

            xd1.Load(document);

            // The shallow import copies the root element with its attributes, such as Mode, but
            // none of its rows.
            xd2.AppendChild(xd2.ImportNode(xd1.DocumentElement, false));

            Hashtable shData = new Hashtable();

            foreach (XmlNode nd1 in xd1.DocumentElement.ChildNodes)
            {
                object uid = StaticFunctions.GetAttributeValue(nd1, "UniqueID");
                // Elements without a UniqueID are not copied into the new document.
                if (uid != null && uid.ToString() != string.Empty)
                {
                    // pokud sestavím kopií pro strom, uložím do hashovací tabulky s uid objektu jako klíč
                    if (shData.ContainsKey(uid.ToString().ToLower()))
                    {
                        XmlNode nd2 = (XmlNode)shData[uid.ToString().ToLower()];
                        foreach (string ss in colls)
                        {
                            XmlNode n = nd1.SelectSingleNode(ss);
                            XmlNode nn = nd2.SelectSingleNode(ss);
                            if (n != null)
                            {
                                // When the kept element lacks that child, the whole child is
                                // copied; otherwise only its children are appended. So two rows
                                // with IDs AB and ab, each holding one collection entry, end as
                                // one element holding both.
                                if (nn == null)
                                {
                                    nn = xd2.ImportNode(n, true);
                                    nd2.AppendChild(nn);
                                } else
                                {
                                    foreach (XmlNode nx in n.ChildNodes)
                                    {
                                        XmlNode ndx = xd2.ImportNode(nx, true);
                                        nn.AppendChild(ndx);
                                    }
                                }
                            }
                        }
                    } else
                    {
                        XmlNode nd2 = xd2.ImportNode(nd1, true);
                        shData.Add(uid.ToString().ToLower(), nd2);
                        xd2.DocumentElement.AppendChild(nd2);
                    }
                }
            }
            // zápis documentu
            xd2.Save(document);
        }
    }
    #endregion
}
