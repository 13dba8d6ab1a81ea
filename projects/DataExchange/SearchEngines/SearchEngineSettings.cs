/*
 * Builds search-engine export feeds from the shop catalogue. ExportXml is the entry point: unless
 * forced, it asks the database whether the data changed, then loads export definitions from the
 * user config file and then the built-in one. It passes each definition to ExportXmlForEngine,
 * which switches the business core to the item's language, currency and level, streams a raw XML
 * data file of levels or products, and runs an XSLT over it to produce the output file. Items and
 * _ExportedFiles stay on the instance between calls, and items with the same export schema reuse
 * one data file. Per-item errors go into LastException and are not thrown.
 */
using System;
using System.Collections.Generic;


using System.Text;
using System.Xml;
using System.IO;

using Quaretix.ValleTra.BusinessLayer;
using System.Xml.Xsl;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.Misc.General;
using Quaretix.ValleTra.Misc.Cache;

namespace Quaretix.ValleTra.DataExchange.SearchEngines
{
    public class SearchEngineSettings
    {
        private String _outputdir;
        private String _ConfigDir;
        private String _userConfigDir;
        private String _BuiltConfigFile;
        private String _UserConfigFile;
        private Exception _LastException;
        
        /// <summary>
        /// Items whose raw data file was fully written by this instance. IsFileGenerated searches
        /// it so that a later item with the same export schema transforms the existing temp file
        /// instead of querying again. Nothing in this class clears it.
        /// </summary>
        public List<SettingItem> _ExportedFiles = new List<SettingItem>();

        /// <summary>
        /// Enabled definitions that passed CheckItem, unique by case-insensitive Name. Entries from
        /// the user config come first because ReadConfig reads that file first.
        /// </summary>
        private List<SettingItem> _Items = new List<SettingItem>();

        public SearchEngineSettings(String ConfigDir, String OutputDir)
        {
            this._ConfigDir = ConfigDir;
            this._outputdir = OutputDir;
            this._BuiltConfigFile = Path.Combine(ConfigDir, "ses.xml");
            this._userConfigDir = Path.Combine(ConfigDir, "user");
            this._UserConfigFile = Path.Combine(this._userConfigDir, "ses.xml");
        }

        public String OutputDir
        {
            get
            {
                return this._outputdir;
            }
        }

        public String ConfigDir
        {
            get
            {
                return this._ConfigDir;
            }
        }

        public String UserConfigDir
        {
            get
            {
                return this._userConfigDir;
            }
        }

        public String BuiltConfigFile
        {
            get
            {
                return this._BuiltConfigFile;
            }
        }

        public String UserConfigFile
        {
            get
            {
                return this._UserConfigFile;
            }
        }

        public List<SettingItem> Items { get { return _Items; } }


        /// <summary>
        /// Asks a stored procedure whether a new feed is needed. A DBNull result counts as no
        /// change, so nothing is exported unless forced.
        /// </summary>
        private Boolean IsChangeXmlData(BusinessCore core)
        {
            Boolean Result = false;

            Object topSetting = core.DBEngineMod.ExecuteScalar(
                System.Data.CommandType.StoredProcedure, "sp_Robots_IsChangeXmlData", (System.Data.SqlClient.SqlParameter[])null);
            if (topSetting != DBNull.Value)
            {
                Result = Convert.ToBoolean(topSetting);
            }

            return Result;
        }

        /// <summary>
        /// DOM variant of the SHOP header. It appends to data.DocumentElement, so the document must
        /// already have a root element. An empty Domain falls back to core.TargetWebAppDomain.
        /// </summary>
        private void GenerateShopData(XmlDocument data, BusinessCore core, DateTime Created, String Domain)
        {
            XmlNode shop = data.CreateElement("SHOP");

            XmlNode shopId = data.CreateElement("ID");
            if (String.IsNullOrEmpty(Domain))
                shopId.InnerText = core.TargetWebAppDomain;
            else
                shopId.InnerText = Domain;
            shop.AppendChild(shopId);

            XmlNode shopGenerated = data.CreateElement("GENERATED");
            // Eight digits with year, month and day and no separators.
            shopGenerated.InnerText = Created.ToString("yyyyMMdd");
            shop.AppendChild(shopGenerated);

            XmlNode shopLanguage = data.CreateElement("LANGUAGE");
            shopLanguage.InnerText = core.ActiveLanguage.UniqueID;
            shop.AppendChild(shopLanguage);

            XmlNode shopCurrency = data.CreateElement("CURRENCY");
            shopCurrency.InnerText = core.PriceModule.ActiveCurrency.UniqueID;
            shop.AppendChild(shopCurrency);

            XmlNode currencyMark = data.CreateElement("CURRENCY_MARK");
            currencyMark.InnerText = core.PriceModule.ActiveCurrency.Symbol;
            shop.AppendChild(currencyMark);

            data.DocumentElement.AppendChild(shop);
        }

        /// <summary>
        /// Streaming variant used by ExportXmlForEngine. It must be called while the DATA element
        /// is open. It reads language and currency from core, so the item's language and currency
        /// must be set first. An empty Domain falls back to core.WebAppDomain.
        /// </summary>
        private void GenerateShopDataEx(XmlTextWriter writer, BusinessCore core, DateTime Created, String Domain)
        {
            writer.WriteStartElement("SHOP");
            if (String.IsNullOrEmpty(Domain))
                writer.WriteElementString("ID", core.WebAppDomain);
            else
                writer.WriteElementString("ID", Domain);
            writer.WriteElementString("GENERATED", Created.ToString("yyyyMMdd"));
            writer.WriteElementString("LANGUAGE", core.ActiveLanguage.UniqueID);
            writer.WriteElementString("CURRENCY", core.PriceModule.ActiveCurrency.UniqueID);
            writer.WriteElementString("CURRENCY_MARK", core.PriceModule.ActiveCurrency.Symbol);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Records dtm through a stored procedure as the time of the last generation. ExportXml
        /// calls it only after every item succeeded or was skipped.
        /// </summary>
        private void WriteChangeXmlData(BusinessCore core, DateTime dtm)
        {
            core.DBEngineMod.ExecuteNonQuery(
                System.Data.CommandType.StoredProcedure, "sp_Robots_WriteLastGenerateXmlData",
                new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@date", dtm) });
        }

        /// <summary>
        /// Matches by Name ignoring case, so "Feed" and "FEED" count as the same item and the later
        /// one is dropped.
        /// </summary>
        private Boolean ItemExists(SettingItem item)
        {
            foreach (SettingItem it in Items)
            {
                if (String.Compare(it.Name, item.Name, true) == 0) return true;
            }

            return false;
        }

        public EnumFinishState ExportXml(BusinessCore core)
        {
            return ExportXml(core, false);
        }


        /// <summary>
        /// Returns SUCCESS both when nothing needed exporting and when all items finished. It
        /// returns ABORT if an existing config file cannot be read, or if an item ends in any state
        /// other than SUCCESS or SKIPPED.
        /// </summary>
        public EnumFinishState ExportXml(BusinessCore core, Boolean Force)
        {
            if (Force || IsChangeXmlData(core))
            {
                // One timestamp serves all items, so every GENERATED element and the recorded
                // generation time agree.
                DateTime created = DateTime.Now;

                //Je nutné nejdříve načíst uživatelský konfigurák, aby se v něm načteli pevně dané polžky
                //další konfiguráky nemají tento prvek nikdy uvedený
                //přebytečné položky v dalších souborech se přeskočí díky podmínce ItemExists(SettingItem item)
                if (!ReadConfig(UserConfigFile, true)) return EnumFinishState.ABORT;

                // A missing file counts as success, so only an existing file that fails to load or
                // parse aborts.
                if (!ReadConfig(BuiltConfigFile, false)) return EnumFinishState.ABORT;

                foreach (SettingItem item in Items)
                {
                    EnumFinishState state = ExportXmlForEngine(core, item, created);
                    // ExportXmlForEngine returns UNDEFINED after catching an exception. That stops
                    // the remaining items and skips WriteChangeXmlData, so the change flag is not
                    // updated and the next run tries again.
                    if(state != EnumFinishState.SUCCESS &&
                        state != EnumFinishState.SKIPPED)
                    return EnumFinishState.ABORT;
                }

                WriteChangeXmlData(core, created);
            }

            return EnumFinishState.SUCCESS;
        }

        public Exception LastException { get { return _LastException; } }

        /// <summary>
        /// Message and stack trace joined by CRLF, or empty if no exception was caught. Nothing
        /// here resets _LastException after a success, so it may describe an earlier item.
        /// </summary>
        public String LastExceptionMessage
        {
            get
            {
                return _LastException == null ? string.Empty : _LastException.Message + "\r\n" + _LastException.StackTrace;
            }
        }


        /// <summary>
        /// Returns the first already exported item for which IsSameExportSchema is true, or null if
        /// there is none.
        /// </summary>
        private SettingItem IsFileGenerated(SettingItem gItem)
        {
            foreach (SettingItem item in _ExportedFiles)
            {
                if (gItem.IsSameExportSchema(item))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Sets shared state on core: ActiveLanguage, ActiveCurrency, DomainForSEO, XmlFeedMode and
        /// cache. It also writes the resolved LangCode, CurrencyCode and LevelTextID back into
        /// item. Returns SKIPPED when a missing language, currency or level is configured to skip,
        /// SUCCESS when the output file was written, and UNDEFINED when any exception reached the
        /// outer catch.
        /// </summary>
        public EnumFinishState ExportXmlForEngine(BusinessCore core, SettingItem item, DateTime Created)
        {
            EnumFinishState Result = EnumFinishState.UNDEFINED;

            try
            {
                if (!String.IsNullOrEmpty(item.LangCode))
                {
                    try
                    {
                        // If the language is not found or not among the profile's languages and
                        // skipping is off, execution continues. A null language is replaced below,
                        // but a found language outside the profile stays active.
                        core.ActiveLanguage = core.GetLanguageByExtID(item.LangCode);
                        if (core.ActiveLanguage == null ||
                            (core.ActiveProfile as LayoutModule.Profile).ProfileLanguages.FindBylanguage(core.ActiveLanguage.IDLanguage) == null)
                            if (item.SkipOnLanguageMissing) return EnumFinishState.SKIPPED;
                    }
                    catch
                    {
                        if (item.SkipOnLanguageMissing) return EnumFinishState.SKIPPED;
                    }
                }
                else
                {
                    core.ActiveLanguage = (core.ActiveProfile as LayoutModule.Profile).DefaultLanguage;
                }

                // Fallback order: the profile's default language, then the core's default
                // language.
                if (core.ActiveLanguage == null)
                {
                    core.ActiveLanguage = (core.ActiveProfile as LayoutModule.Profile).DefaultLanguage;
                    if (core.ActiveLanguage == null)
                        core.ActiveLanguage = core.GetDefaultLanguage();
                }

                // Stores the resolved language code, so an empty or unknown LangCode becomes the
                // code actually used.
                item.LangCode = core.ActiveLanguage.UniqueID;

                if (!String.IsNullOrEmpty(item.CurrencyCode))
                {

                    try
                    {
                        // The currency must also be enabled for the active language. When that
                        // check fails and skipping is off, a currency that was found stays active.
                        core.PriceModule.ActiveCurrency = core.GetCurrency(item.CurrencyCode);
                        if (core.PriceModule.ActiveCurrency == null ||
                            core.ActiveLanguage.EnabledCurrencies.FindByCurrency(core.PriceModule.ActiveCurrency.IDCurrency) == null)
                            if (item.SkipOnCurencyMissing) return EnumFinishState.SKIPPED;
                    }
                    catch (Exception)
                    {
                        if (item.SkipOnCurencyMissing) return EnumFinishState.SKIPPED;
                    }
                }

                // Takes the language's currency when no code is given or the code does not
                // resolve, and the price module default if that is null too.
                if (String.IsNullOrEmpty(item.CurrencyCode) || core.GetCurrency(item.CurrencyCode) == null)
                    core.PriceModule.ActiveCurrency = core.ActiveLanguage.Currency;
                if (core.PriceModule.ActiveCurrency == null)
                    core.PriceModule.ActiveCurrency = core.PriceModule.DefaultCurrency;

                item.CurrencyCode = core.PriceModule.ActiveCurrency.UniqueID;

                core.DomainForSEO = item.Domain;

                Level level = null;

                if (!string.IsNullOrEmpty(item.LevelTextID))
                {

                    try
                    {
                        level = core.GetLevelByExternalID(item.LevelTextID);
                        if (level == null)
                            if(item.SkipOnLevelMissing) return EnumFinishState.SKIPPED;
                    }
                    catch(Exception)
                    {
                        if (item.SkipOnLevelMissing) return EnumFinishState.SKIPPED;
                    }
                }

                core.XmlFeedMode = true;

                // With no LevelTextID, or with one that did not resolve and was not skipped, the
                // root level is exported and its UniqueID is written back.
                if(level == null)
                {
                    level = core.GetLevelRoot();
                    item.LevelTextID = level.UniqueID;
                }

                // Starts as this item's own temp file. If an earlier item with the same export
                // schema exists, it is replaced by that item's file below.
                String filename = item.GetTempFile();
                SettingItem realGenerated = IsFileGenerated(item);

                if (realGenerated == null)
                {
                    BasicCollection coll = null;
                    BusinessLayer.DataExchangeConfig.ExchConfig config = null;

                    // Only "level", compared in lower case, exports the level tree. Any other
                    // value exports products with the PRODUCTFORSEARCH root item.
                    switch (item.Type.ToLower())
                    {                        
                        case "level":
                            coll = GetLevelCollection(core, level, item.SkipRoot);                            
                            config = new BusinessLayer.DataExchangeConfig.ExchConfig(item.ExportTemplate, "LEVEL");
                            break;
                        default:
                            coll = GetProductCollection(core, level, item);                            
                            config = new BusinessLayer.DataExchangeConfig.ExchConfig(item.ExportTemplate, "PRODUCTFORSEARCH");
                            break;
                    }

                    // Writes UTF-8 to the item's temp file, replacing its earlier content.
                    XmlTextWriter writer = new XmlTextWriter(item.GetTempFile(), Encoding.UTF8);
                    try
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("DATA");
                        GenerateShopDataEx(writer, core, Created, item.Domain);
                        // If caching is on, it is replaced by a new disabled CacheManager while
                        // the collection is serialized. The finally block sets Enabled to true on
                        // whatever cache core then holds.
                        if (core.Cache.Enabled)
                        {
                            core.Cache = new CacheManager();
                            core.Cache.Enabled = false;
                        }
                        coll.ToXmlEx(writer, config.RootItem);
                        writer.WriteEndDocument();
                        // Added only after the whole document is written, so a failed write is not
                        // reused by later items.
                        _ExportedFiles.Add(item);
                    }
                    finally
                    {
                        // Runs on failure as well, so the container is cleared and the file handle
                        // released before the exception reaches the outer catch.
                        core.ClearContainer();
                        writer.Close();
                        core.Cache.Enabled = true;
                    }
                }
                else
                {
                    filename = realGenerated.GetTempFile();
                }

                // Loaded for every item, even when the data file is reused, because items sharing
                // data can have different transforms.
                XslCompiledTransform createTf = new XslCompiledTransform();
                createTf.Load(item.TransformTemplate);

                try
                {
                    // On an XmlException the data file is cleaned in place and the transform is
                    // retried once. If cleaning changed nothing, the exception is rethrown and the
                    // item ends as UNDEFINED. A reused file is cleaned for all items that share
                    // it.
                    createTf.Transform(filename, item.OutputFile);
                }
                catch (XmlException)
                {
                    //Chyba v datech, může to být tim, že obsahují chybně vložené zakázané znaky jako je Tab a jiné
                    if (removeDisabledCharsInFile(filename))
                    {
                        createTf.Transform(filename, item.OutputFile);
                    }
                    else
                        throw;
                }

                Result = EnumFinishState.SUCCESS;
            }
            catch (Exception EX)
            {
                _LastException = EX;
            }

            return Result;
        }

        /// <summary>
        /// Odstraní zakázané znaky v hodnotách jednotlivých elementů uvnitř XML souboru.
        /// Při zápisu souboru dojde k přepsání původního souboru. Při prvním spuštění tedy
        /// metody je originální soubor zkopírován jako xml souboru s koncovkou *.invalidChars 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool removeDisabledCharsInFile(string fileName)
        {
            bool Result = false;

            using (StreamReader sr = new StreamReader(fileName,Encoding.GetEncoding("utf-8")))
            {
               if (File.Exists(fileName + ".new"))
              {
              File.Delete (fileName + ".new");
              }

                // Each line passes through ExtendedHtmlUtility.RemoveDisabledChars into fileName +
                // ".new". Result becomes true as soon as any line differs. WriteLine ends every
                // line with the platform line ending.
                StreamWriter sw = new StreamWriter(fileName + ".new",false,Encoding.GetEncoding("utf-8"));
                
                while (!sr.EndOfStream)
                {
                    string LineI = sr.ReadLine();                    

                            string LineO = ExtendedHtmlUtility.RemoveDisabledChars(LineI);
                            if (LineO.CompareTo(LineI) != 0)
                                Result = true;
                            sw.WriteLine(LineO);                 
                }

                sw.Close();
                sr.Close();
            }

            // Only when something changed: the previous ".InvalidChars" copy is replaced with the
            // current file, which is then swapped for the cleaned one. Otherwise the temporary
            // file is deleted and the original stays as it was.
            if (Result)
            {
                File.Delete(fileName + ".InvalidChars");
                File.Copy(fileName, fileName + ".InvalidChars");
                File.Delete(fileName);
                File.Move(fileName + ".new", fileName);
            }
            else
                File.Delete(fileName + ".new");

            return Result;
        }



        /// <summary>
        /// Filters child levels to the current language, Hidden not equal to 1, and EmptyLevel not
        /// equal to 1 or null, then takes the result from GetTree.
        /// </summary>
        private static BasicCollection GetLevelCollection(BusinessCore core, Level root, Boolean WithRoot)
        {
            LevelCollection lvlColl = root.ChildLevels;

            lvlColl.ViewFilter.ForCurrentLang = true;
            WhereFilterValue hlpWhereFVal = lvlColl.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("Hidden"));
            hlpWhereFVal.Value = 1;
            hlpWhereFVal.CompareOperator = EnumCompareOperator.NotEqual;
            hlpWhereFVal = lvlColl.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("EmptyLevel"));
            hlpWhereFVal.Value = 1;
            hlpWhereFVal.CompareOperator = EnumCompareOperator.NotEqualOrNull;

            Tree tree = root.ChildLevels.GetTree(100);

            LevelCollection SelLvlColl = tree.Collection as LevelCollection;
            // The caller passes item.SkipRoot here. When it is true, the root's entry is removed
            // from the tree collection if present.
            if (WithRoot)
            {
                int istart = SelLvlColl.IndexOf(root.IDLevel);
                if (istart > -1) SelLvlColl.Remove(istart);
            }
            return SelLvlColl;
        }

        /// <summary>
        /// Product filters: ProductType at most 3, Forbidden and XmlForbidden equal to 0, results
        /// ordered by catalogue number. It also sets core.LevelRootForSEO to the exported level.
        /// </summary>
        private static SearchSelectedProductCollection GetProductCollection(BusinessCore core, Level root, SettingItem item)
        {

            SearchSelectedProductCollection collection = root.SearchSelectedProducts;
            core.LevelRootForSEO = root;

            WhereFilterValue hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("ProductType"));
            hlpWhereFVal.CompareOperator = EnumCompareOperator.LessEqual;
            hlpWhereFVal.Value = 3;
            hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("Forbidden"));
            hlpWhereFVal.CompareOperator = EnumCompareOperator.Equal;
            hlpWhereFVal.Value = 0;
            hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("XmlForbidden"));
            hlpWhereFVal.CompareOperator = EnumCompareOperator.Equal;
            hlpWhereFVal.Value = 0;
            // Unless ShowHidden is set, products hidden directly or hidden in their levels are
            // excluded.
            if (!item.ShowHidden)
            {
                hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("Hidden"));
                hlpWhereFVal.CompareOperator = EnumCompareOperator.Equal;
                hlpWhereFVal.Value = 0;
                hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("InLevelsHidden"));
                hlpWhereFVal.CompareOperator = EnumCompareOperator.Equal;
                hlpWhereFVal.Value = 0;
            }

            // When set, products with sellingnotallowed not equal to 0 are excluded.
            if (item.ShowSaleForbiddenDisabled)
            {
                hlpWhereFVal = collection.ViewFilter.FilterRoot.AddFilterValue(core.Config.GetConstraint("sellingnotallowed"));
                hlpWhereFVal.CompareOperator = EnumCompareOperator.Equal;
                hlpWhereFVal.Value = 0;
            }

            Ordering foundOrdering = new Ordering(core.Config.GetConstraint("ProductCatalogueNumber"));
            collection.ViewFilter.Ordering.Add(foundOrdering);
            collection.PageSize = 50;

            // GetView returns the filtered collection that gets serialized. PageSize is set on
            // both the source and the returned view.
            collection = collection.GetView() as SearchSelectedProductCollection;
            collection.PageSize = 50;


            return collection;


        }

        /// <summary>
        /// Returns true when the file does not exist. It returns false when loading or parsing
        /// throws, but items added before the exception stay in _Items.
        /// </summary>
        private bool ReadConfig(String cfg, Boolean IsUser)
        {
            bool Result = false;

            if (File.Exists(cfg))
            {
                XmlDocument xml = new XmlDocument();

                try
                {
                    xml.Load(cfg);

                    foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                    {
                        SettingItem item = new SettingItem();

                        // Template paths are relative to the directory of the file being read: the
                        // user directory for the user config, ConfigDir otherwise. OutputFile is
                        // always relative to the output directory.
                        if (IsUser)
                        {
                            item.ExportTemplate = Path.Combine(_userConfigDir, StaticFunctions.GetAttributeValue(node, "ExportTemplate"));
                            item.TransformTemplate = Path.Combine(_userConfigDir, StaticFunctions.GetAttributeValue(node, "TransformTemplate"));
                        }
                        else
                        {
                            item.ExportTemplate = Path.Combine(ConfigDir, StaticFunctions.GetAttributeValue(node, "ExportTemplate"));
                            item.TransformTemplate = Path.Combine(ConfigDir, StaticFunctions.GetAttributeValue(node, "TransformTemplate"));
                        }
                        item.OutputFile = Path.Combine(_outputdir, StaticFunctions.GetAttributeValue(node, "OutputFile"));
                        item.LangCode = StaticFunctions.GetAttributeValue(node, "LangCode");
                        // Type and the boolean flags default to the values the new SettingItem
                        // already holds when their attribute is absent.
                        item.Type = StaticFunctions.GetAttributeValue(node, "ObjectType", item.Type);
                        item.CurrencyCode = StaticFunctions.GetAttributeValue(node, "CurrencyCode", String.Empty);
                        item.Name = StaticFunctions.GetAttributeValue(node, "Name");
                        item.Domain = StaticFunctions.GetAttributeValue(node, "Domain", String.Empty);
                        item.LevelTextID = StaticFunctions.GetAttributeValue(node, "LevelTextID", String.Empty);
                        item.Disabled = (Boolean)StaticFunctions.GetAttributeValue(node, "Disabled", typeof(Boolean), (Boolean)item.Disabled);
                        item.SkipOnCurencyMissing = (Boolean)StaticFunctions.GetAttributeValue(node, "SkipOnCurrencyMissing", typeof(Boolean), (Boolean)item.SkipOnCurencyMissing);
                        item.SkipOnLanguageMissing = (Boolean)StaticFunctions.GetAttributeValue(node, "SkipOnLanguageMissing", typeof(Boolean), (Boolean)item.SkipOnLanguageMissing);
                        item.SkipOnLevelMissing = (Boolean)StaticFunctions.GetAttributeValue(node, "SkipOnLevelMissing", typeof(Boolean), (Boolean)item.SkipOnLevelMissing);
                        item.ShowSaleForbiddenDisabled = (Boolean)StaticFunctions.GetAttributeValue(node, "ShowSaleForbiddenDisabled", typeof(Boolean), (Boolean)item.ShowSaleForbiddenDisabled);
                        item.ShowHidden = (Boolean)StaticFunctions.GetAttributeValue(node, "ShowHidden", typeof(Boolean), (Boolean)item.ShowHidden);
                        item.SkipRoot = (Boolean)StaticFunctions.GetAttributeValue(node, "SkipRoot", typeof(Boolean), (Boolean)item.SkipRoot);


                        // Because the user file is read first, a built-in entry with the same Name
                        // is dropped.
                        if (!item.Disabled && item.CheckItem() && !ItemExists(item)) _Items.Add(item);
                    }

                    Result = true;
                }
                catch (Exception)
                {
                }
            }
            else
                Result = true;


            return Result;
        }

    }
}
