using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;

namespace Quaretix.ValleTra.MicroCore
{
    /// <summary>
    /// Result of a data module call. FINISHED and SUCCESS are the same outcome.
    /// </summary>
    public enum RESULT_STATE
    {
        FINISHED = 0,
        /// <summary>
        /// SUCCESS is an alias of FINISHED (both 0), so a comparison against either name matches
        /// the other. NOTEXISTS is 1 and ERROR is 2.
        /// </summary>
        SUCCESS = FINISHED,
        NOTEXISTS,
        ERROR
    }

    public enum EnumISObjectType
    {
        ACCOUNT = 1
    }

    public enum EnumRightHolderType
    {
        ACCOUNT = 1
    }

    /// <summary>
    /// The values of one row by column name (as the query named them, with its table prefix), and
    /// which prefix belongs to which property of the object (Tables; an empty Property is the
    /// object itself).
    /// </summary>
    public class ObjectData
    {
        /// <summary>
        /// Column names match regardless of case, so "IDAccount" and "idaccount" read the same
        /// value.
        /// </summary>
        private Dictionary<string, object> _Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private List<MappedTable> _Tables = new List<MappedTable>();

        public List<MappedTable> Tables
        {
            get { return _Tables; }
            set { _Tables = value; }
        }

        /// <summary>
        /// Null for a NULL or missing column.
        /// </summary>
        public object this[string column]
        {
            get
            {
                object value;
                return _Values.TryGetValue(column, out value) ? value : null;
            }
        }

        public bool Contains(string column)
        {
            return _Values.ContainsKey(column);
        }

        public void Load(IDataRecord record)
        {
            for (int i = 0; i < record.FieldCount; i++)
                _Values[record.GetName(i)] = record.IsDBNull(i) ? null : record.GetValue(i);
        }

        /// <summary>
        /// The prefix of the given property's columns ("" when the data has no prefixes).
        /// </summary>
        public string GetPrefix(string property)
        {
            // The first table with the property wins. A null Property and an empty one count as
            // the same, and both mean the object itself.
            foreach (MappedTable table in _Tables)
                if ((table.Property ?? string.Empty) == (property ?? string.Empty))
                    return table.Prefix ?? string.Empty;
            return string.Empty;
        }
    }

    public class BaseData
    {
        private ObjectData _Data = new ObjectData();

        public ObjectData Data
        {
            get { return _Data; }
        }
    }

    /// <summary>
    /// The attribute record of a business object: one public field a column. Fields hold
    /// Int32.MinValue (or an empty string) where the row has no value.
    /// </summary>
    public abstract class BaseAttributes
    {
        /// <summary>
        /// In the subclasses shown, the key is the class's own id field, so it reads int.MinValue
        /// until it is set.
        /// </summary>
        public abstract int GetPrimaryKey();
        public abstract void SetPrimaryKey(int Value);
    }

    public abstract class ISObjectBaseAttributes : BaseAttributes
    {
        /// <summary>
        /// int.MinValue marks an unset id, as in the other attribute fields.
        /// </summary>
        public int IDISObject = int.MinValue;
    }

    /// <summary>
    /// Data access of one kind of business object; the error of the last failed call is kept.
    /// </summary>
    public class BaseModule
    {
        protected BusinessCore _BusinessCore;
        /// <summary>
        /// This is set only on failure and never cleared, so after a later successful call it still
        /// holds the older error.
        /// </summary>
        private Exception _LastException;

        public BaseModule(BusinessCore inBusinessCore)
        {
            _BusinessCore = inBusinessCore;
        }

        public Exception LastException
        {
            get { return _LastException; }
        }

        /// <summary>
        /// Runs a procedure with positional values and reads its first row into Data.
        /// </summary>
        protected RESULT_STATE ReadData(string procedure, ref BaseData Data, params object[] values)
        {
            try
            {
                // The reader is disposed on every path, including the early NOTEXISTS return.
                using (IDataReader reader = _BusinessCore.DBEngineMod.ExecuteReader(procedure, values))
                {
                    // Only the first row is read, and any further rows are ignored.
                    if (!reader.Read())
                        return RESULT_STATE.NOTEXISTS;
                    // Data is filled in place and never replaced. A null Data throws inside the
                    // try, so the call returns ERROR with LastException set.
                    Data.Data.Load(reader);
                    return RESULT_STATE.FINISHED;
                }
            }
            catch (Exception e)
            {
                // Any failure, whether from the call or from loading the row, becomes ERROR
                // instead of an exception.
                _LastException = e;
                return RESULT_STATE.ERROR;
            }
        }

        protected RESULT_STATE Execute(string procedure, params object[] values)
        {
            try
            {
                _BusinessCore.DBEngineMod.ExecuteNonQuery(procedure, values);
                return RESULT_STATE.FINISHED;
            }
            catch (Exception e)
            {
                _LastException = e;
                return RESULT_STATE.ERROR;
            }
        }
    }

    /// <summary>
    /// The data modules of the business core, and the password hash.
    /// </summary>
    public class MicroCoreModule
    {
        public MicroCoreModule(BusinessCore inBusinessCore)
        {
            Users = new UserModules(inBusinessCore);
            Catalogue = new CatalogueModules(inBusinessCore);
            GlobalSettings = new GlobalSettingsModule(inBusinessCore);
            Language = new BaseModule(inBusinessCore);
        }

        public UserModules Users { get; private set; }
        public CatalogueModules Catalogue { get; private set; }
        public GlobalSettingsModule GlobalSettings { get; private set; }
        public BaseModule Language { get; private set; }

        /// <summary>
        /// SHA-256 of the UTF-8 text as upper-case hex.
        /// </summary>
        public static void CreateHash(string Text, ref string Hash)
        {
            // BitConverter gives "AB-01-..." in upper case; removing the dashes leaves 64 hex
            // characters for the 32-byte digest. A null Text throws ArgumentNullException out of
            // this method.
            using (SHA256 sha = SHA256.Create())
                Hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Text))).Replace("-", string.Empty);
        }

        public class UserModules
        {
            public UserModules(BusinessCore inBusinessCore)
            {
                Accounts = new AccountModules(inBusinessCore);
                Subjects = new SubjectModules(inBusinessCore);
            }

            public AccountModules Accounts { get; private set; }
            public SubjectModules Subjects { get; private set; }
        }

        public class AccountModules
        {
            public AccountModules(BusinessCore inBusinessCore)
            {
                Account = new Quaretix.ValleTra.MicroCore.Users.Accounts.AccountModule(inBusinessCore);
            }

            public Quaretix.ValleTra.MicroCore.Users.Accounts.AccountModule Account { get; private set; }
        }

        public class SubjectModules
        {
            public SubjectModules(BusinessCore inBusinessCore)
            {
                Country = new BaseModule(inBusinessCore);
            }

            public BaseModule Country { get; private set; }
        }

        public class CatalogueModules
        {
            public CatalogueModules(BusinessCore inBusinessCore)
            {
                Prices = new PriceModules(inBusinessCore);
            }

            public PriceModules Prices { get; private set; }
        }

        public class PriceModules
        {
            public PriceModules(BusinessCore inBusinessCore)
            {
                Discount = new BaseModule(inBusinessCore);
                Currency = new BaseModule(inBusinessCore);
            }

            public BaseModule Discount { get; private set; }
            public BaseModule Currency { get; private set; }
        }
    }

    public class GlobalSettingsModule : BaseModule
    {
        public GlobalSettingsModule(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public RESULT_STATE ReadSettingByKey(string Section, string SubSection, string Key, ref BaseData Data, string procedure)
        {
            // The values go to the procedure by position, in the order Section, SubSection, Key.
            return ReadData(procedure, ref Data, Section, SubSection, Key);
        }
    }

    public class GlobalSettValueAttributes : BaseAttributes
    {
        public int IDGlobalSettValue = int.MinValue;
        public string KeyName = string.Empty;
        public string ValueType = string.Empty;
        public string Value = string.Empty;
        public string DefaultValue = string.Empty;
        public int IDGlobalSettSubSection = int.MinValue;

        public override int GetPrimaryKey() { return IDGlobalSettValue; }
        public override void SetPrimaryKey(int Value) { IDGlobalSettValue = Value; }
    }

    public class LanguageAttributes : ISObjectBaseAttributes
    {
        public int IDLanguage = int.MinValue;
        public string Name = string.Empty;
        public bool IsDefault = false;
        public int IDCurrency = int.MinValue;

        public override int GetPrimaryKey() { return IDLanguage; }
        public override void SetPrimaryKey(int Value) { IDLanguage = Value; }
    }
}

namespace Quaretix.ValleTra.MicroCore.Users.Accounts
{
    public class AccountAttributes : ISObjectBaseAttributes
    {
        public int IDAccount = int.MinValue;
        public string Username = string.Empty;
        public string Password = string.Empty;
        public string Note = string.Empty;
        public bool Disabled = false;
        public bool PublicDeliveryAddress = false;
        public bool SendNews = false;
        public bool TaxPaperNeeded = false;
        public bool IsDealer = false;
        public DateTime LastAccess = DateTime.MinValue;
        /// <summary>
        /// Unlike the id fields, the count starts at 0 and not at int.MinValue.
        /// </summary>
        public int LoginAttempts = 0;
        public int IDRightsHolder = int.MinValue;
        public int IDPriceList = int.MinValue;
        public int IDSubject = int.MinValue;
        public int IDRole = int.MinValue;
        public int IDParentAccount = int.MinValue;
        public int IDLanguage = int.MinValue;
        public int IDPaymentMethod = int.MinValue;
        public int IDDeliveryMethod = int.MinValue;
        public int IDCurrency = int.MinValue;

        public override int GetPrimaryKey() { return IDAccount; }
        public override void SetPrimaryKey(int Value) { IDAccount = Value; }
    }

    /// <summary>
    /// Account reads by user name and the password reset requests (kept on the account row).
    /// </summary>
    public class AccountModule : BaseModule
    {
        public AccountModule(BusinessCore inBusinessCore) : base(inBusinessCore) { }

        public RESULT_STATE ReadAccountByUsername(string UserName, ref BaseData Data, string procedure)
        {
            return ReadData(procedure, ref Data, UserName);
        }

        public RESULT_STATE WriteRequestForNewPassword(string Code, int IDAccount)
        {
            // The procedure takes the account first and the code second, the reverse of this
            // method's parameter order.
            return Execute("DSG_Account_WritePasswordRequest", IDAccount, Code);
        }

        public RESULT_STATE DisableRequestForNewPassword(int IDAccount)
        {
            return Execute("DSG_Account_DisablePasswordRequest", IDAccount);
        }

        /// <summary>
        /// An account without a request gives an empty code.
        /// </summary>
        public RESULT_STATE ReadRequestForNewPassword(int IDAccount, ref string Code, ref DateTime RequestTime)
        {
            BaseData data = new BaseData();
            RESULT_STATE result = ReadData("DSG_Account_ReadPasswordRequest", ref data, IDAccount);
            // On NOTEXISTS or ERROR, Code and RequestTime keep the values the caller passed in.
            if (result == RESULT_STATE.FINISHED)
            {
                // A NULL or missing column gives an empty code. A non-string value throws
                // InvalidCastException, and this method does not catch it.
                Code = (string)data.Data["strNewPasswordCode"] ?? string.Empty;
                // A NULL or missing time becomes DateTime.MinValue, the same "no value" marker
                // that LastAccess starts with.
                RequestTime = data.Data["datNewPasswordRequest"] == null ? DateTime.MinValue : (DateTime)data.Data["datNewPasswordRequest"];
            }
            return result;
        }
    }
}
