using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;

using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Log;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Contains methods for XSL transform.
    /// </summary>
    public class DataConnectorXslExtension : BaseXslExtension
    {
        private Configuration _configuration;
        private Mode _mode;
        private IRelationDatabase _relationDatabase;
        private Hashtable _translatedCodes = new Hashtable();

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="configuration"></param>
        public DataConnectorXslExtension(Configuration configuration)
            : this(configuration, null)
        { }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="relationDatabase"></param>
        public DataConnectorXslExtension(Configuration configuration, IRelationDatabase relationDatabase)
        {
            Configuration = configuration;
            RelationDatabase = relationDatabase;
        }


        #region properies

        /// <summary>
        /// Configuration
        /// </summary>
        protected Configuration Configuration
        {
            get { return _configuration; }
            private set { _configuration = value; }
        }

        /// <summary>
        /// Relation database.
        /// </summary>
        protected IRelationDatabase RelationDatabase
        {
            get { return _relationDatabase; }
            private set { _relationDatabase = value; }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Get actual mode.
        /// </summary>
        public Mode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create new transfer table with actual table name from route settings.
        /// </summary>
        /// <returns>Returns allways true.</returns>
        public bool CreateTransferTable()
        {
            // Every overload that uses the route's default table checks it first. An empty name
            // would otherwise reach the relation store as a table name.
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            return Transform.CreateTransferTable(Route.DefaultRelationTable);
        }

        /// <summary>
        /// Create new transfer table.
        /// </summary>
        /// <returns>Returns allways true.</returns>
        public bool CreateTransferTable(string table)
        {
            return Transform.CreateTransferTable(table);
        }

        /// <summary>
        /// Create new transfer record.
        /// </summary>
        public TransferMode CreateTransferRecord(string valleTraID, string extrenalID, string name)
        {
            return CreateTransferRecord(valleTraID, extrenalID, name, string.Empty, States.Undefine.ToString());
        }

        /// <summary>
        /// Create new transfer record.
        /// </summary>
        public TransferMode CreateTransferRecord(string valleTraID, string extrenalID, string name, string message, string transferState)
        {
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            // An existing relation that has already been updated means the object is known on both
            // sides, so only bound properties are sent (BindMode). A new or never-updated record
            // gets AllMode.
            Record record = RelationDatabase.GetRecordByValleTraID(valleTraID, Route.DefaultRelationTable);

            TransferMode transferMode = record != null && record.Updated.HasValue ? TransferMode.BindMode : TransferMode.AllMode;

            // Enum.Parse ignores case here, so "undefine" and "Undefine" both work. A name that is
            // not a States value throws ArgumentException.
            Transform.CreateTransferRecord(valleTraID, extrenalID, name, Route.DefaultRelationTable, message, 
                (States)Enum.Parse(typeof(States), transferState, true), transferMode);

            return transferMode;
        }

        /// <summary>
        /// Is property transfer enable.
        /// </summary>
        public bool IsPropertyTransferEnable(string objectId, string propertyId, string transferMode)
        {
            // This parse is case-sensitive, unlike the one in CreateTransferRecord. The XSLT must
            // pass the exact TransferMode name.
            TransferMode tMode = (TransferMode)Enum.Parse(typeof(TransferMode), transferMode);

            return Configuration.TransferRulesSetting.IsPropertyTransferEnable(objectId, propertyId, tMode);
        }

        /// <summary>
        /// Log warning message to actual transform log target.
        /// </summary>
        /// <param name="message"></param>
        public void LogWarningMessage(string message)
        {
            LogManager.TransformMessage(MessageType.Warning, message);
        }

        /// <summary>
        /// Log info message to actual transform log target.
        /// </summary>
        /// <param name="message"></param>
        public void LogInfoMessage(string message)
        {
            LogManager.TransformMessage(MessageType.Info, message);
        }

        /// <summary>
        /// Get value of valletra preference like string
        /// </summary>
        /// <param name="preferenceName"></param>
        /// <returns></returns>
        public virtual string GetPreferenceValue(string preferenceName)
        {
            // GetSavePreference is used so that the value is read from the preference wrapper
            // rather than straight from raw configuration.
            return Configuration.PreferenceWraper.GetSavePreference(preferenceName).Value;
        }

        public virtual string GetSex(string testExpression, string femaleResult, string maleResult)
        {
            // The check is case-sensitive and covers only the two exact endings, so "NOVÁ" falls
            // through to maleResult.
            return (testExpression.EndsWith("ová") || testExpression.EndsWith("ova")) ? femaleResult : maleResult;
        }

        /// <summary>
        /// Metoda vrací logickou hodnotu zda se mají filtrovat objednávky na základě účetního roku.
        /// </summary>
        /// <returns></returns>
        public virtual bool UseAccountingYear()
        {
            return this.Configuration.PreferenceWraper.UseAccountingYear;
        }

        /// <summary>
        /// Vrátí od kdy se mají filtrovat objednávky na základě účetního roku.
        /// </summary>
        /// <returns></returns>
        public DateTime GetAccountingYearFrom()
        {
            return this.Configuration.PreferenceWraper.AccountingYearFrom;
        }

        public DateTime GetIgnoreOrdersTo()
        {
            return this.Configuration.PreferenceWraper.OrderDateTimeIgnoreTo;
        }        

        /// <summary>
        /// Vrátí do kdy se mají filtrovat objednávky na základě účetního roku.
        /// </summary>
        /// <returns></returns>
        public DateTime GetAccountingYearTo()
        {
            return this.Configuration.PreferenceWraper.AccountingYearTo;
        }


        /// <summary>
        /// A null or unparseable date throws only when the accounting-year filter is on. Otherwise
        /// every order is accepted without parsing.
        /// </summary>
        public virtual bool IsOrderValidByAccountingYear(string datetime)
        {
            if (this.UseAccountingYear())
            {
                // DateTime.Parse uses the current thread culture, so a date like "03/04/2020" is
                // read differently on differently configured machines. Both bounds are inclusive.
                DateTime orderDateCreated = DateTime.Parse(datetime);

                return orderDateCreated >= this.GetAccountingYearFrom() && orderDateCreated <= this.GetAccountingYearTo();
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike IsOrderValidByAccountingYear, this always parses the date, so a bad value throws
        /// even when the year filter is off.
        /// </summary>
        public virtual bool IsOrderValidByDateCreated(string dateCreated)
        {
            DateTime orderDateCreated = DateTime.Parse(dateCreated);

            bool valid = true;

            if (this.UseAccountingYear())
            {
                valid = orderDateCreated >= this.GetAccountingYearFrom() && orderDateCreated <= this.GetAccountingYearTo();
            }

            DateTime ignoreDate = this.GetIgnoreOrdersTo();

            if (valid)
            {
                // The ignore cutoff is applied only if the year check passed. Orders created
                // before OrderDateTimeIgnoreTo are rejected, and one created exactly at the cutoff
                // is kept.
                valid = (orderDateCreated >= ignoreDate);
            }

            return valid;
        }


        public bool IsAllowCustomer(string valleTraCustomerID)
        {            
            // The preference is a ';'-separated list matched exactly and case-sensitively.
            // Example: "12;15" blocks "12" but not " 12" or "120". Empty segments from ";;" never
            // match a real ID.
            List<string> ignoreCustomers = new List<string>(this.Configuration.PreferenceWraper.IgnoreCustomers.Split(';'));

            return !(ignoreCustomers.Contains(valleTraCustomerID));
        }

        public bool IsAllowOrderCustomer(string valleTraCustomerID)
        {            
            List<string> ignoreOrderCustomers = new List<string>(this.Configuration.PreferenceWraper.IgnoreOrderCustomers.Split(';'));

            return !(ignoreOrderCustomers.Contains(valleTraCustomerID));            
        }
        /// <summary>
        /// Vrátí kód rodičovské zarážky XD nové kategorie.
        /// </summary>
        /// <returns></returns>
        public string GetNewLevelParentLevel()
        {
            if (string.IsNullOrEmpty(this.Configuration.PreferenceWraper.NewLevelParentLevel))
                throw new DataTransformException("Preference NewLevelParentLevel is not set!");
            
            return this.Configuration.PreferenceWraper.NewLevelParentLevel;
        }

        /// <summary>
        /// Vrací typ zarážky kategorie nové rodičovské, a to pouze v případě, 
        /// pokud v DB existuje. Pokud ne, neřeším, nevadí, XSLT to již ošetří.
        /// </summary>
        /// <returns></returns>
        public int GetNewLevelParentLevelType()
        {
            return this.Configuration.PreferenceWraper.NewLevelParentLevelType;
        }

        /// <summary>
        /// Vrátí domácí měnu na exteranlím zdroji.
        /// </summary>
        /// <returns></returns>
        public string GetExternalHomeCurrency()
        {
            return this.Configuration.PreferenceWraper.ExternalHomeCurrency;
        }


        

        /// <summary>
        /// Vrátí, zda se má importovat cena včetně DPH.
        /// </summary>
        /// <returns></returns>
        public bool GetUsePriceWithVat()
        {
            return this.Configuration.PreferenceWraper.UsePriceWithVat;
        }

        /// <summary>
        /// Vrátí, zda se mají importovat ceny doprava a balne včetně DPH.
        /// </summary>
        /// <returns></returns>
        public bool GetUseChargesWithVat()
        {
            return this.Configuration.PreferenceWraper.UseChargesWithVat;
        }

        public bool GetWithoutAlreadyExportedOrders()
        {
            // The preference is phrased positively, so it is negated to give the XSLT an "omit"
            // flag.
            return !this.Configuration.PreferenceWraper.WithAlreadyExportedOrders;
        }


        public bool GetOmitOrdersWithoutAddress()
        {
            return !this.Configuration.PreferenceWraper.WithOrdersWithoutAddress;
        }

        public bool GetOmitOrdersWithoutItems()
        {
            return !this.Configuration.PreferenceWraper.WithOrdersWithoutItems;
        }

        /// <summary>
        /// Do source adresáře zálohuje exportovaný soubor.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string BackupExportSourceFile(string file)
        {
            // The file name is resolved against the export source folder. The backup goes to the
            // SourceFiles backup folder, and the full path is returned for further use in the
            // XSLT.
            string filepath = Path.Combine(this.Configuration.Channels.Export.Locations.SourceDataLocation, file);

            LogManager.BackupFile(BackupFolder.SourceFiles, filepath);

            return filepath;
        }

        /// <summary>
        /// Vrátí true pokud měny jsou rozdílné
        /// </summary>
        /// <param name="rootCurrency"></param>
        /// <param name="currency"></param>
        /// <returns></returns>
        public bool IsOrderInForeignCurrency(string rootCurrency, string currency)
        {
            // With no root currency configured, no order counts as foreign. A null currency, by
            // contrast, throws on ToLower.
            if (string.IsNullOrEmpty(rootCurrency)) return false;
            
            // ToLower is culture-sensitive. Both values go through the same culture, which is
            // enough for plain currency letters.
            return rootCurrency.ToLower() != currency.ToLower();
           
        }

        /// <summary>
        /// Vrátí úplnou cestu k thumbnailu.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public virtual string GetFullThumbPath(string file)
        {
            // Returns an empty string rather than a path when the file is missing, so the XSLT can
            // test it with an empty-string check.
            string filepath = Path.Combine(this.Configuration.Channels.Import.Locations.SourceFileLocation, file);
            if (File.Exists(filepath)) return filepath;
            else return string.Empty;
        }

        /// <summary>
        /// Vrátí úplnou cestu k obrázku.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public virtual string GetFullPicturePath(string file)
        {
            string filepath = Path.Combine(this.Configuration.Channels.Import.Locations.SourceFileLocation, file);
            if (File.Exists(filepath)) return filepath;
            else return string.Empty;
        }

        /// <summary>
        /// Vraci mode jako string
        /// </summary>
        /// <returns></returns>
        public string GetMode()
        {
            return this.Mode.ToString();
        }

        /// <summary>
        /// Vrací hodnotu modu jako mod v xml.
        /// </summary>
        /// <returns></returns>
        public virtual string GetModeAsXmlModeValue()
        {
            // Only the Mirror modes that include "All" ask for a full replace ("all"). Every other
            // mode sends only changes. A new Mode value must be added here, or the default branch
            // throws.
            switch (this.Mode)
            {
                case Mode.None:
                    return string.Empty;
                case Mode.All:
                    return "change";
                case Mode.OnlyChange:
                    return "change";
                case Mode.AllWithFiles:
                    return "change";
                case Mode.OnlyChangeWithFiles:
                    return "change";
                case Mode.AllMirror:
                    return "all";
                case Mode.OnlyChangeMirror:
                    return "change";
                case Mode.AllWithFilesMirror:
                    return "all";
                case Mode.OnlyChangeWithFilesMirror:
                    return "change";
                default:
                    throw new DataConnectorException(string.Format("Mapování pro mód {0} není definováno.", Mode));
            }
        }

        /// <summary>
        /// Vrací hodnotu modu jako bind_mode v xml.
        /// </summary>
        /// <returns></returns>
        public virtual string GetModeAsXmlBindModeValue()
        {
            // Must stay consistent with GetModeAsXmlModeValue: the two full-mirror modes map to
            // "bind_all" and the rest to "bind_changes".
            switch (this.Mode)
            {
                case Mode.None:
                    return string.Empty;
                case Mode.All:
                    return "bind_changes";
                case Mode.OnlyChange:
                    return "bind_changes";
                case Mode.AllWithFiles:
                    return "bind_changes";
                case Mode.OnlyChangeWithFiles:
                    return "bind_changes";
                case Mode.AllMirror:
                    return "bind_all";
                case Mode.OnlyChangeMirror:
                    return "bind_changes";
                case Mode.AllWithFilesMirror:
                    return "bind_all";
                case Mode.OnlyChangeWithFilesMirror:
                    return "bind_changes";
                default:
                    throw new DataConnectorException(string.Format("Mapování pro mód {0} není definováno.", Mode));
            }
        }

        /// <summary>
        /// Testuje zda existuje zadany soubor (cesta k souboru).
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool FileExists(string path)
        {
            // Checks for null or empty first so the XSLT can pass an empty node value and get
            // false back.
            if (string.IsNullOrEmpty(path)) return false;
            return File.Exists(path);
        }

        /// <summary>
        /// Cti nastaveni pro selektovani parametru.
        /// </summary>
        /// <returns></returns>
        public bool ProductParameterAsSelectable()
        {
            return this.Configuration.PreferenceWraper.ProductParameterAsSelectable;
        }

        /// <summary>
        /// Informace zda je mozne importovat soubory
        /// </summary>
        /// <returns></returns>
        public bool ImportWithFiles()
        {
            // Relies on the enum naming: every mode whose name contains "WithFiles" is treated as
            // a file import. Renaming a member changes the result.
            return this.GetMode().Contains("WithFiles");
        }

        /// <summary>
        /// Nastaveni, zda brat poštovné jako položku objednávky nebo jako atribut
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetPostageAsOrderItem(double value)
        {
            // Never and Always override the amount. Any other setting adds the charge as an item
            // only when the value is above zero, so a charge of 0 stays an attribute.
            if (this.Configuration.PreferenceWraper.PostageAsOrderItem == ServicesAsOrderItem.Never)
                return false;
            else if (this.Configuration.PreferenceWraper.PostageAsOrderItem == ServicesAsOrderItem.Always)
                return true;
            return (value > 0);
        }

        /// <summary>
        /// Nastaveni, zda brat poplatek za balné jako položku objednávky nebo jako atribut
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetPackingAsOrderItem(double value)
        {
            if (this.Configuration.PreferenceWraper.PackingAsOrderItem == ServicesAsOrderItem.Never)
                return false;
            else if (this.Configuration.PreferenceWraper.PackingAsOrderItem == ServicesAsOrderItem.Always)
                return true;
            return (value > 0);
        }
        /// <summary>
        /// Nastaveni, zda brat poplatek za platbu jako položku objednávky nebo jako atribut
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetPaymentAsOrderItem(double value)
        {
            if (this.Configuration.PreferenceWraper.PaymentAsOrderItem == ServicesAsOrderItem.Never)
                return false;
            else if (this.Configuration.PreferenceWraper.PaymentAsOrderItem == ServicesAsOrderItem.Always)
                return true;
            return (value > 0);
        }

        /// <summary>
        /// Text pro položku postovné
        /// </summary>
        /// <param name="defaultText"></param>
        /// <returns></returns>
        public String GetPostageAsOrderItemText(string defaultText)
        {
            // An empty preference falls back to the text supplied by the XSLT.
            return string.IsNullOrEmpty(this.Configuration.PreferenceWraper.PostageAsOrderItemText) ? defaultText : this.Configuration.PreferenceWraper.PostageAsOrderItemText;
        }

        /// <summary>
        /// Text pro položku balné
        /// </summary>
        /// <param name="defaultText"></param>
        /// <returns></returns>
        public String GetPackingAsOrderItemText(string defaultText)
        {
            return string.IsNullOrEmpty(this.Configuration.PreferenceWraper.PackingAsOrderItemText) ? defaultText : this.Configuration.PreferenceWraper.PackingAsOrderItemText;
        }

        /// <summary>
        /// Text pro položku platby
        /// </summary>
        /// <param name="defaultText"></param>
        /// <returns></returns>
        public String GetPaymentAsOrderItemText(string defaultText)
        {
            return string.IsNullOrEmpty(this.Configuration.PreferenceWraper.PaymentAsOrderItemText) ? defaultText : this.Configuration.PreferenceWraper.PaymentAsOrderItemText;
        }


        /// <summary>
        /// Adds VAT rate to postage.
        /// </summary>
        /// <returns></returns>
        public String GetPostageAsOrderItemVatRate()
        {
            return this.Configuration.PreferenceWraper.PostageAsOrderItemVatRate;
        }

        /// <summary>
        /// Adds VAT rate to payment.
        /// </summary>
        /// <returns></returns>
        public String GetPaymentAsOrderItemVatRate()
        {
            return this.Configuration.PreferenceWraper.PaymentAsOrderItemVatRate;
        }

        /// <summary>
        /// Adds VAT rate to packing.
        /// </summary>
        /// <returns></returns>
        public String GetPackingAsOrderItemVatRate()
        {
            return this.Configuration.PreferenceWraper.PackingAsOrderItemVatRate;
        }

        /// <summary>
        /// Return valleTraID on base actual relation table and external ID from data source.
        /// </summary>
        /// <param name="externalID"></param>
        /// <returns></returns>
        public string TranslateExternalID(string externalID)
        {
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            return this.TranslateExternalID(externalID, Route.DefaultRelationTable);
        }

        /// <summary>
        /// Return valleTraID on base actual relation table and external ID from data source.
        /// </summary>
        /// <param name="externalID"></param>
        /// <param name="relationTable"></param>
        /// <returns></returns>
        public string TranslateExternalID(string externalID, string relationTable)
        {            
            return this.TranslateExternalID(externalID, relationTable, null);
        }

        /// <summary>
        /// Return valleTraID on base actual relation table and external ID from data source.
        /// </summary>
        /// <param name="externalID"></param>
        /// <param name="relationTable"></param>
        /// <param name="defaultValleTraID">Defaultní ID shopu podle externího (může být null).</param>
        /// <returns></returns>
        public virtual string TranslateExternalID(string externalID, string relationTable, string defaultValleTraID)
        {
            // An empty ID would create a relation row keyed by nothing, so it is rejected before
            // the lookup.
            if (string.IsNullOrEmpty(externalID))
                throw new EmptyIDException(string.Format(ExceptionsMessages.EmptyIDExceptionExternalID, externalID));            

            Record record = RelationDatabase.GetRecordByExternalID(externalID, relationTable);

            // When no relation exists yet, one is inserted right away with a new GUID or with the
            // supplied default. This makes the call a lookup-or-create, and the first call decides
            // the pairing for all later runs.
            if (record == null) record = RelationDatabase.Insert(
                string.IsNullOrEmpty(defaultValleTraID) ? this.CreateValleTraID() : defaultValleTraID, 
                externalID, 
                relationTable);

            LogManager.TransformMessage(string.Format("Překlad externího ID : '{0}' => '{1}'", externalID, record.ValleTraID));

            // Trimmed because stored IDs may carry padding from fixed-width columns. The log line
            // above shows the untrimmed value.
            return record.ValleTraID.Trim();
        }

        /// <summary>
        /// Return externalID on base actual relation table and valleTraID from data source.
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <returns></returns>
        public string TranslateValleTraID(string valleTraID)
        {
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            return this.TranslateValleTraID(valleTraID, Route.DefaultRelationTable);
        }

        /// <summary>
        /// Return externalID on base actual relation table and valleTraID from data source.
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <param name="relationTable"></param>
        /// <returns></returns>
        public string TranslateValleTraID(string valleTraID, string relationTable)
        {                     
            return this.TranslateValleTraID(valleTraID, relationTable, null);            
        }

        /// <summary>
        /// Return externalID on base actual relation table and valleTraID from data source.
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <param name="relationTable"></param>
        /// <param name="defaultExternalID">Defaultní externí ID (může být null).</param>
        /// <returns></returns>
        public virtual string TranslateValleTraID(string valleTraID, string relationTable, string defaultExternalID)
        {
            if (string.IsNullOrEmpty(valleTraID))
                throw new EmptyIDException(string.Format(ExceptionsMessages.EmptyIDExceptionValleTraID, valleTraID));            

            Record record = RelationDatabase.GetRecordByValleTraID(valleTraID, relationTable);

            // Same lookup-or-create as TranslateExternalID, in the other direction. An empty
            // default counts as absent, just like null.
            if (record == null) record = RelationDatabase.Insert(
                valleTraID, 
                string.IsNullOrEmpty(defaultExternalID) ? this.CreateNewExternalID() : defaultExternalID, 
                relationTable);

            LogManager.TransformMessage(string.Format("Překlad ValleTra ID : '{0}' => '{1}'", valleTraID, record.ExternalID));

            return record.ExternalID.Trim();
        }

        /// <summary>
        /// External ID on base actual relation table.
        /// </summary>
        /// <param name="externalID"></param>
        /// <returns></returns>
        public bool ExistsExternalID(string externalID)
        {
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            return this.ExistsExternalID(externalID, Route.DefaultRelationTable);
        }

        /// <summary>
        /// External ID for relation table.
        /// </summary>
        /// <param name="externalID"></param>
        /// <returns></returns>
        public virtual bool ExistsExternalID(string externalID, string relationTable)
        {
            if (string.IsNullOrEmpty(externalID))
                throw new EmptyIDException(string.Format(ExceptionsMessages.EmptyIDExceptionExternalID, relationTable));
            
            return RelationDatabase.ExistsByExternalID(externalID, relationTable);
        }

        /// <summary>
        /// ValleTra ID on base actual relation table.
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <returns></returns>
        public bool ExistsValleTraID(string valleTraID)
        {
            if (string.IsNullOrEmpty(Route.DefaultRelationTable))
                throw new DataTransformException("DefaultRelationTable on Route is not define.");

            return this.ExistsValleTraID(valleTraID, Route.DefaultRelationTable);
        }

        /// <summary>
        /// ValleTra ID for relation table.
        /// </summary>
        /// <param name="valleTraID"></param>
        /// <param name="relationTable"></param>
        /// <returns></returns>
        public virtual bool ExistsValleTraID(string valleTraID, string relationTable)
        {
            if (string.IsNullOrEmpty(valleTraID))
                throw new EmptyIDException(string.Format(ExceptionsMessages.EmptyIDExceptionValleTraID, relationTable));            

            return RelationDatabase.ExistsByValleTraID(valleTraID, relationTable);
        }

        /// <summary>
        /// Return new external id.
        /// </summary>
        /// <returns></returns>
        public virtual string CreateNewExternalID()
        {
            // The relation-table argument is ignored by the base implementation, which always
            // returns a new GUID. Overrides can use it to create table-specific IDs.
            return this.CreateNewExternalID(this.Route.DefaultRelationTable);
        }

        /// <summary>
        /// Return new ValleTra id.
        /// </summary>
        /// <returns></returns>
        public virtual string CreateValleTraID()
        {
            return this.CreateValleTraID(this.Route.DefaultRelationTable);
        }

        /// <summary>
        /// Return new external id.
        /// </summary>
        /// <returns></returns>
        public virtual string CreateNewExternalID(string relationTable)
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Return new ValleTra id.
        /// </summary>
        /// <returns></returns>
        public virtual string CreateValleTraID(string relationTable)
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds a throwaway document shaped like &lt;mappings&gt;&lt;mapping
        /// attr=".."&gt;code&lt;/mapping&gt;...&lt;/mappings&gt; and returns an iterator over its
        /// children, so XSLT can loop over the results with for-each.
        /// </summary>
        private XPathNodeIterator GetXmlMappingValues(List<Mapping> mappingValues)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("mappings"));

            XmlElement node;

            foreach (Mapping map in mappingValues)
            {
                node = doc.CreateElement("mapping");

                foreach (Parameter par in map.Parameters)
                {
                    // Parameters with an empty name are skipped, because SetAttribute cannot
                    // create an attribute without a name.
                    if (!string.IsNullOrEmpty(par.Name))
                        node.SetAttribute(par.Name, par.Value);
                }

                // A DefaultMapping carries its ValleTra code in DefaultValleTraCode, so that value
                // becomes the element text instead of ValleTraCode.
                if (map is DefaultMapping)
                {
                    node.AppendChild(doc.CreateTextNode(((DefaultMapping)map).DefaultValleTraCode));                    
                }
                else
                {
                    node.AppendChild(doc.CreateTextNode(map.ValleTraCode));
                }                               

                doc.DocumentElement.AppendChild(node);
            }
            
            return doc.DocumentElement.CreateNavigator().Select("*");
        }

        /// <summary>
        /// Looks for an exact, case-sensitive ValleTra code match first. Only when nothing matches
        /// does it fall back to the first DefaultMapping's external code. An empty default is
        /// turned into null, so callers treat it as unmapped.
        /// </summary>
        private string TryTranslateValleTraCode(IEnumerable<Mapping> source, string valleTraCode)
        {
            string result = null;
            // FirstOrDefault takes the first match, so when the same ValleTra code appears twice,
            // the earlier mapping wins.
            var mapping = source.FirstOrDefault(i => i.ValleTraCode == valleTraCode);
            if (mapping != null)
            {
                result = mapping.ExternalCode;
            }
            else
            {
                mapping = source.FirstOrDefault(i => (i is DefaultMapping));
                if (mapping != null)
                    result = ((DefaultMapping)mapping).DefaultExternalCode;
                if (string.IsNullOrEmpty(result))
                    result = null;
            }
            return result;
        }

        /// <summary>
        /// Mirrors TryTranslateValleTraCode in the other direction. An exact external-code match
        /// wins, otherwise the first DefaultMapping's ValleTra code is used, and an empty default
        /// yields null.
        /// </summary>
        private string TryTranslateExternalCode(IEnumerable<Mapping > source, string externalCode)
        {            
            string result = null;

            var mapping = source.FirstOrDefault(i => i.ExternalCode == externalCode);
            if (mapping != null)
            {
                result = mapping.ValleTraCode;
            }
            else
            {
                mapping = source.FirstOrDefault(i => (i is DefaultMapping));
                if (mapping != null)
                    result = ((DefaultMapping)mapping).DefaultValleTraCode;
                if (string.IsNullOrEmpty(result)) 
                    result = null;
            }
            return result;
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraPaymentType(string valleTraCode)
        {
            string result = this.TryTranslateValleTraCode(Configuration.PaymentTypesMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro typ platby {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.", 
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu platby z InShopu : '{0}' => '{1}'", valleTraCode, result));                        

            return result;
        }

        /// <summary>
        /// Return ValleTra code by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual string TranslateExternalPaymentType(string externalCode)
        {
            string result = this.TryTranslateExternalCode(Configuration.PaymentTypesMapping, externalCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro typ platby {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));
            
            LogManager.TransformMessage(string.Format("Překlad kódu platby do InShopu : '{0}' => '{1}'", externalCode, result));

            return result;
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraRateType(string valleTraCode)
        {
            string result = TryTranslateValleTraCode(Configuration.RateTypesMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro daň {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.",
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu daně z InShopu : '{0}' => '{1}'", valleTraCode, result));

            return result;
        }

        /// <summary>
        /// Return ValleTra code by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual string TranslateExternalRateType(string externalCode)
        {
            string result = TryTranslateExternalCode(Configuration.RateTypesMapping, externalCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro daň {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));

            LogManager.TransformMessage(string.Format("Překlad kódu daně do InShopu : '{0}' => '{1}'", externalCode, result));

            return result;
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraCountryType(string valleTraCode)
        {
            string result = TryTranslateValleTraCode(Configuration.CountryMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro zemi {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.",
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu země z InShopu : '{0}' => '{1}'", valleTraCode, result));

            return result;
        }

        /// <summary>
        /// Return ValleTra code by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual string TranslateExternalCountryType(string externalCode)
        {
            string result = TryTranslateExternalCode(Configuration.CountryMapping, externalCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro zemi {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));
            
            LogManager.TransformMessage(string.Format("Překlad kódu země do InShopu : '{0}' => '{1}'", externalCode, result));

            return result;
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraPricelistType(string valleTraCode)
        {
            string result = TryTranslateValleTraCode(this.Configuration.PricelistMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro ceník {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.",
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu ceníku z InShopu : '{0}' => '{1}'", valleTraCode, result));

            return result;
        }

        /// <summary>
        /// Return ValleTra codes by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual XPathNodeIterator TranslateExternalPricelistType(string externalCode)
        {
            // Unlike the single-value translators, this keeps every mapping with this external
            // code. One external price list can feed several ValleTra price lists.
            var mapping = Configuration.PricelistMapping.Where(i => i.ExternalCode == externalCode);

            // default
            if (mapping.Count() == 0)
            {
                // The default mapping is used only when no exact match exists and its
                // DefaultValleTraCode is non-empty.
                var dm = this.Configuration.PricelistMapping.FirstOrDefault(i => i is DefaultMapping) as DefaultMapping;
                if ((dm != null) && (!string.IsNullOrEmpty(dm.DefaultValleTraCode)))
                    mapping = new List<Mapping>() { dm };
            }

            // Both lookups found nothing, so the transform is stopped instead of returning an
            // empty node set.
            if (mapping.Count() == 0)
                throw new UnmappingValueException(
                    string.Format("Pro ceník {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));


            return GetXmlMappingValues(mapping.ToList());
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraCurrencyType(string valleTraCode)
        {
            string result = TryTranslateValleTraCode(Configuration.CurrencyMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro měnu {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.",
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu měny z InShopu : '{0}' => '{1}'", valleTraCode, result));
            return result;
        }

        /// <summary>
        /// Return ValleTra code by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual string TranslateExternalCurrencyType(string externalCode)
        {
            string result = TryTranslateExternalCode(Configuration.CurrencyMapping, externalCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro měnu {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));
            
            LogManager.TransformMessage(string.Format("Překlad kódu měny do InShopu : '{0}' => '{1}'", externalCode, result));

            return result;
        }

        /// <summary>
        /// Return external code by ValleTra code.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual string TranslateValleTraOrderState(string valleTraCode)
        {
            string result = TryTranslateValleTraCode(Configuration.OrderStateMapping, valleTraCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro kód stavu objednávky {0} nebylo provedeno namapování na její odpovídající hodnotu v externím datovém zdroji.",
                    valleTraCode));

            LogManager.TransformMessage(string.Format("Překlad kódu stavu objednávky z InShopu : '{0}' => '{1}'", valleTraCode, result));

            return result;
        }

        /// <summary>
        /// Return ValleTra code by external code.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual string TranslateExternalOrderState(string externalCode)
        {
            string result = TryTranslateExternalCode(Configuration.OrderStateMapping, externalCode);
            if (result == null)
                throw new UnmappingValueException(
                    string.Format("Pro kód stavu objednávky {0} nebylo provedeno namapování na její odpovídající hodnotu v InShopu.",
                    externalCode));
                        
            LogManager.TransformMessage(string.Format("Překlad kódu stavu objednávky do InShopu : '{0}' => '{1}'", externalCode, result));
            return result;
        }
        
        /// <summary>
        /// Metoda zjistí zda se má testovat mapování. 
        /// Je to obcházení chyby kdy překlad probíhá vícekrát pro stejnou položku.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="externalCode"></param>
        /// <returns>True pokud již bylo testováno.</returns>
        private bool getCodeAlreadyTranslated(string type, string externalCode)
        {
            // Returns true only on the second and later calls for the same key. The first call
            // records the key and returns false, so callers write their one-time log on the first
            // sight of a code.
            if (_translatedCodes == null) return false;
            
            // The cache key joins the lower-cased type with the code unchanged, so "PriceList" and
            // "pricelist" share entries while codes stay case-sensitive. Example: type "PriceList"
            // with code "A1" gives the key "pricelist-A1".
            string test = type.ToLower() + "-" + externalCode;

            if (_translatedCodes.ContainsKey(test))
                return true;
            else
            {
                _translatedCodes.Add(test, true);
                return false;
            }
        }

        /// <summary>
        /// Testuje zda je možno translatovat ceník
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual bool CanTranslateExternalPricelistType(string externalCode)
        {
            // The check runs before the mapping lookup, so the "tested" flag reflects earlier
            // calls only. Every repeat call still performs the lookup and returns a fresh result;
            // only the logging is suppressed.
            bool tested = this.getCodeAlreadyTranslated("PriceList", externalCode);

            if (!tested)
            {
                // Info --------------
                LogManager.TransformMessage(string.Format("Testování existence mapování kódu ceníku '{0}'", externalCode));
            }

            string outShopCode = TryTranslateExternalCode(Configuration.PricelistMapping, externalCode);
            bool result = !(outShopCode == null);

            // The Info or Warning entry goes to the main log at most once per price-list code for
            // the lifetime of this instance, however many times the transform asks.
            if (!tested)
            {
                // Log zpravu zpracovávám zde abych ji nezdvojil //
                if (result)
                    LogManager.LogMessage(MessageType.Info, string.Format("Ceník '{0}' je namapován na kód inshopu: '{1}'", externalCode, outShopCode));
                else
                    LogManager.LogMessage(MessageType.Warning, string.Format("Ceník '{0}' není namapován na kód inshopu: '{1}'", externalCode, outShopCode));
            }

            return result;
        }

        /// <summary>
        /// Testuje zda je možno translatovat platbu.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual bool CanTranslateExternalPaymentType(string externalCode)
        {
            // Info --------------
            LogManager.TransformMessage(string.Format("Testování existence mapování platby '{0}'", externalCode));

            string outShopCode = TryTranslateExternalCode(Configuration.PaymentTypesMapping, externalCode);
            bool result = !(outShopCode == null);

            return result;
        }

        /// <summary>
        /// Testuje zda je možno translatovat platbu.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual bool CanTranslateValleTraPaymentType (string valleTraCode)
        {
            // Info --------------
            LogManager.TransformMessage(string.Format("Testovaní existence mapování platby '{0}'", valleTraCode));

            string ourShopCode = TryTranslateValleTraCode(Configuration.PaymentTypesMapping, valleTraCode);
            bool result = !(ourShopCode == null);

            return result;
        }

        /// <summary>
        /// Whether an external VAT rate type has a mapping (TranslateExternalRateType would not throw).
        /// </summary>
        public virtual bool CanTranslateExternalRateType(string externalCode)
        {
            LogManager.TransformMessage(string.Format("Testovaní existence mapování daně '{0}'", externalCode));

            return TryTranslateExternalCode(Configuration.RateTypesMapping, externalCode) != null;
        }

        /// <summary>
        /// Testuje zda je možno translatovat země.
        /// </summary>
        /// <param name="externalCode"></param>
        /// <returns></returns>
        public virtual bool CanTranslateExternalCountryType(string externalCode)
        {
            // Info --------------
            LogManager.TransformMessage(string.Format("Testovaní existence mapování země '{0}'", externalCode));

            string outShopCode = TryTranslateExternalCode(Configuration.CountryMapping, externalCode);
            bool result = !(outShopCode == null);

            return result;
        }

        /// <summary>
        /// Testuje zda je možno translatovat země.
        /// </summary>
        /// <param name="valleTraCode"></param>
        /// <returns></returns>
        public virtual bool CanTranslateValleTraCountryType(string valleTraCode)
        {
            // Info --------------
            LogManager.TransformMessage(string.Format("Testovaní existence mapování země '{0}'", valleTraCode));

            string outShopCode = TryTranslateValleTraCode(Configuration.CountryMapping, valleTraCode);
            bool result = !(outShopCode == null);

            return result;
        }

        /// <summary>
        /// Updates XML to ensure no field is longer than specified maximum.
        /// </summary>
        /// <param name="value">Value of field.</param>
        /// <param name="maxLength">Maximum length.</param>
        public string EnsureMaxLength(string value, int maxLength)
        {
            getShortened(ref value, maxLength);
            return value;
        }

        private bool getShortened(ref string value, int maxLength)
        {
            // Null values and non-positive limits are returned untouched and untrimmed. Otherwise
            // the value is trimmed first, so surrounding whitespace is dropped even when no cut is
            // needed.
            if ((value != null) && (maxLength > 0))
            {
                value = value.Trim();
                // Example: "  abcdef " with limit 4 becomes "abcd" and returns true. "ab " with
                // limit 4 becomes "ab" and returns false.
                if (value.Length > maxLength)
                {
                    value = value.Substring(0, maxLength);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Enusres that length of field is never longer than specified maximum. Log a warning if the field was shortened.
        /// </summary>
        /// <param name="value">Value of field.</param>
        /// <param name="maxLength">Maximum length.</param>
        /// <param name="recordId">ID of the record.</param>
        /// <param name="fieldName">Name of the field.</param>
        public string EnsureMaxLength(string value, int maxLength, string recordId, string fieldName)
        {
            string oldValue = value;

            // The warning logs the value as it arrived, before trimming and cutting, so the lost
            // text can be recovered from the log.
            if (getShortened(ref value, maxLength))
            {
                LogWarningMessage(recordId + ", zkráceno pole " + fieldName + "='" + oldValue + "'");
            }

            return value;
        }

        #endregion
    }
}
