using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.Modules;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// The enums of the business objects. Business objects inherit them, so inside one the save
    /// state is plain EnumSaveState; elsewhere EnumBaseBusinessObject.EnumSaveState or
    /// Utils.EnumSaveState.
    /// </summary>
    public class EnumBaseBusinessObject
    {
        public enum EnumSaveState
        {
            UNCHANGED,
            UPDATED,
            INSERTED,
            CHANGED,
            Default = INSERTED
        }
    }

    public class Utils : EnumBaseBusinessObject
    {
    }

    /// <summary>
    /// A business object: one row of the table that the business config gives for its class, held
    /// in its attribute record. The record is read when first needed (CheckAttributes), kept in the
    /// core's cache, and written by Save as an insert or an update according to the save state.
    /// </summary>
    public abstract partial class BaseBusinessObject : EnumBaseBusinessObject, IValleTraItem
    {
        protected BusinessCore _BusinessCore;
        protected string _Prefix = string.Empty;
        protected EnumSaveState _SaveState = EnumSaveState.INSERTED;
        private bool _AttributesLoaded = true;
        private bool _Deleted = false;
        private ObjectData _Data;
        private Guid _RowID = Guid.NewGuid();

        public BaseBusinessObject()
        {
        }

        /// <summary>
        /// A new object, inserted on Save.
        /// </summary>
        public BaseBusinessObject(BusinessCore inBusinessCore)
        {
            _BusinessCore = inBusinessCore;
        }

        /// <summary>
        /// A stored object; its attributes are read when first needed.
        /// </summary>
        public BaseBusinessObject(BusinessCore inBusinessCore, int PrimaryKey)
        {
            _BusinessCore = inBusinessCore;
            LoadByPrimaryKey(PrimaryKey);
        }

        /// <summary>
        /// A stored object filled from a row read elsewhere; Property names the part of the row that
        /// holds it (null for the row's own object).
        /// </summary>
        public BaseBusinessObject(BusinessCore inBusinessCore, ObjectData Data, string Property)
        {
            _BusinessCore = inBusinessCore;
            _Prefix = Data.GetPrefix(Property);
            SetPrimaryKey(Data);
            SaveDataToCache(Data);
        }

        /// <summary>
        /// The stored object whose given properties have these values, or a new one with them.
        /// </summary>
        public BaseBusinessObject(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, object[] KeyObjects)
        {
            _BusinessCore = inBusinessCore;
            string[] names = new string[propertyInfos.Length];
            for (int i = 0; i < names.Length; i++)
                names[i] = propertyInfos[i].Name;
            LoadByForeignKeys(names, KeyObjects);
        }

        public BaseBusinessObject(BusinessCore inBusinessCore, PropertyInfo[] propertyInfos, BaseBusinessObject[] KeyObjects)
        {
            _BusinessCore = inBusinessCore;
            string[] names = new string[propertyInfos.Length];
            object[] keys = new object[KeyObjects.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "ID" + propertyInfos[i].Name;
                keys[i] = KeyObjects[i].PrimaryKey;
            }
            LoadByForeignKeys(names, keys);
        }

        #region Overridables

        protected abstract BaseAttributes Attributes { get; }

        protected virtual BaseModule Get_Module()
        {
            return null;
        }

        protected virtual void CreateAttributes()
        {
        }

        /// <summary>
        /// The object's own state; objects with dependent parts add theirs.
        /// </summary>
        protected virtual EnumSaveState GetPropertiesState()
        {
            return _SaveState;
        }

        /// <summary>
        /// Writes the object's row: insert, update or delete.
        /// </summary>
        protected virtual void SaveAttrs(bool CheckVersion)
        {
            if (_Deleted)
                DeleteRow();
            else if (_SaveState == EnumSaveState.INSERTED)
                InsertRow();
            else if (_SaveState != EnumSaveState.UNCHANGED)
                UpdateRow();
        }

        /// <summary>
        /// Takes the object's attributes from the row and keeps the row in the core's cache.
        /// </summary>
        protected virtual void SaveDataToCache(ObjectData Data)
        {
            _Data = Data;
            FillAttributes(Data);
            _AttributesLoaded = true;
            _SaveState = EnumSaveState.UNCHANGED;
            _BusinessCore.Cache.Add(CacheKey, PrimaryKey.ToString(), AttributeValues(), 0, 0, 0, 0, 0, 3, DateTime.Now.AddMinutes(20));
        }

        public virtual void Save(bool CheckVersion)
        {
            if (_Deleted || GetPropertiesState() != EnumSaveState.UNCHANGED)
                SaveAttrs(CheckVersion);
            _SaveState = EnumSaveState.UNCHANGED;
        }

        public void Save()
        {
            Save(false);
        }

        /// <summary>
        /// Reads the whole attribute record before the object is changed.
        /// </summary>
        public virtual void PrepareForUpdate()
        {
            CheckAttributes();
        }

        public virtual void MarkAsChangedByDependantISObjectBases()
        {
        }

        /// <summary>
        /// Rewrites the object's file paths for the given absolute path; objects without files have
        /// nothing to rewrite.
        /// </summary>
        public virtual void ReUpdateFilePaths(string AbsolutePath)
        {
        }

        /// <summary>
        /// The files that belong to the object (exported with it); objects without files have none.
        /// </summary>
        public virtual PictureInfo[] GetPictureInfos()
        {
            return null;
        }

        #endregion

        #region State

        public int PrimaryKey
        {
            get { return Attributes.GetPrimaryKey(); }
        }

        public EnumSaveState SaveState
        {
            get { return _SaveState; }
        }

        /// <summary>
        /// The value of the object's public property of the name, or of a path of them
        /// ("OrderedProductBase.Pieces"; null when a step is null); EPropertyNotFound for a name the
        /// object has not.
        /// </summary>
        public object GetValue(string PropertyName)
        {
            object value = this;
            foreach (string name in PropertyName.Split('.'))
            {
                if (value == null)
                    return null;
                PropertyInfo property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                    throw new EPropertyNotFound(string.Format("{0} has no property {1}.", value.GetType().Name, name));
                value = property.GetValue(value, null);
            }
            return value;
        }

        /// <summary>
        /// True while the object has no row yet.
        /// </summary>
        public bool ObjectNotSaved
        {
            get { return _SaveState == EnumSaveState.INSERTED; }
        }

        /// <summary>
        /// Identifies this instance (unsaved objects share the empty primary key).
        /// </summary>
        public Guid RowID
        {
            get { return _RowID; }
        }

        /// <summary>
        /// The name of the public int property that orders the object among its siblings
        /// ("Ordering" where the object has one), or an empty string when it has none.
        /// </summary>
        public virtual string GetOrderingProperty()
        {
            PropertyInfo property = GetType().GetProperty("Ordering", BindingFlags.Instance | BindingFlags.Public);
            return property != null && property.CanWrite && property.PropertyType == typeof(int) ? property.Name : string.Empty;
        }

        /// <summary>
        /// Marks the object to be deleted on the next Save; a built-in ISObject only when
        /// DeleteBuiltIn, else EDeleteBuiltInObject.
        /// </summary>
        public void SignedAsDeleted(bool DeleteBuiltIn)
        {
            if (!DeleteBuiltIn && this is ISObjectBase && !ObjectNotSaved && ((ISObjectBase)this).ISObject.BuiltIn)
                throw new EDeleteBuiltInObject(string.Format("{0} {1} is built in.", GetType().Name, PrimaryKey));
            _Deleted = true;
        }

        internal bool IsSignedAsDeleted
        {
            get { return _Deleted; }
        }

        /// <summary>
        /// Marks the object as changed so that it is saved and exchanged again.
        /// </summary>
        public void MarkAsSend()
        {
            if (_SaveState == EnumSaveState.UNCHANGED)
                _SaveState = EnumSaveState.UPDATED;
        }

        /// <summary>
        /// The state of the object with its dependent parts.
        /// </summary>
        public EnumSaveState GetTotalSaveState()
        {
            return _Deleted ? EnumSaveState.CHANGED : GetPropertiesState();
        }

        #endregion

        #region Attribute helpers

        protected void CheckAttributes()
        {
            if (_AttributesLoaded)
                return;
            object[] cached = _BusinessCore.Cache.Get(CacheKey, PrimaryKey.ToString(), 0, 0, 0, 0, 0) as object[];
            if (cached != null)
            {
                FieldInfo[] fields = Attributes.GetType().GetFields();
                for (int i = 0; i < fields.Length; i++)
                    fields[i].SetValue(Attributes, cached[i]);
                _AttributesLoaded = true;
                return;
            }
            ObjectData data = ReadRow("[" + Config.PrimaryKey + "] = @p0", PrimaryKey);
            if (data == null)
                throw new EdbItmNotExists(string.Format("{0} {1} does not exist.", Config.Name, PrimaryKey));
            _Prefix = string.Empty;
            SaveDataToCache(data);
        }

        protected void CheckAttributes(string AttributeName)
        {
            CheckAttributes();
        }

        /// <summary>
        /// Gives the new value to store, marking a stored object as updated when it differs.
        /// </summary>
        protected T SetAttrribute<T>(T OldValue, T NewValue)
        {
            CheckAttributes();
            if (!Equals(OldValue, NewValue) && _SaveState == EnumSaveState.UNCHANGED)
                _SaveState = EnumSaveState.UPDATED;
            return NewValue;
        }

        /// <summary>
        /// The related object of a property: the one already held when it has this key (or when no
        /// key is set yet), the one the loaded row holds for the property, or the stored object with
        /// this key.
        /// </summary>
        protected object GetPropertyValue(string PropertyName, BaseBusinessObject Current, int ID)
        {
            if (ID == int.MinValue)
                return Current;
            if (Current != null && Current.PrimaryKey == ID)
                return Current;
            Type type = PropertyType(PropertyName);
            if (_Data != null && _Data.Tables.Exists(t => t.Property == PropertyName))
                return Activator.CreateInstance(type, _BusinessCore, _Data, PropertyName);
            return Activator.CreateInstance(type, _BusinessCore, ID);
        }

        /// <summary>
        /// Sets a related object and its key field; gives the object to hold.
        /// </summary>
        protected object SetProperty(BaseBusinessObject Current, BaseBusinessObject Value, ref int IDField, int ID)
        {
            IDField = SetAttrribute(IDField, ID);
            return Value;
        }

        protected EnumSaveState WriteSinglePropertyToSaveInfos(BaseBusinessObject Value, string PropertyName)
        {
            return Value == null ? EnumSaveState.UNCHANGED : Value.GetTotalSaveState();
        }

        protected EnumSaveState WriteCollectionToSaveInfos(BasicCollection Value, string PropertyName)
        {
            return Value == null ? EnumSaveState.UNCHANGED : Value.GetSaveState();
        }

        protected SimpleProcedure GetProcedure(string Type)
        {
            return Config.GetProcedure(Type);
        }

        protected BaseData AssignDataToMicroCore()
        {
            return new BaseData();
        }

        public static string GetDataPrefix(BaseData Data)
        {
            return Data.Data.GetPrefix(null);
        }

        protected void SetPrimaryKey(ObjectData Data)
        {
            Attributes.SetPrimaryKey(Convert.ToInt32(Data[Column(Config.PrimaryKey)]));
        }

        public void LoadByPrimaryKey(int PrimaryKey)
        {
            Attributes.SetPrimaryKey(PrimaryKey);
            _SaveState = EnumSaveState.UNCHANGED;
            _AttributesLoaded = false;
        }

        /// <summary>
        /// Loads the stored object whose named attributes have these values; when there is none, the
        /// object stays new with these values set.
        /// </summary>
        protected void LoadByForeignKeys(string[] AttributeNames, object[] Values)
        {
            StringBuilder where = new StringBuilder();
            for (int i = 0; i < AttributeNames.Length; i++)
                where.Append(i == 0 ? "" : " AND ").Append("[").Append(Config.GetColumn(AttributeNames[i])).Append("] = @p").Append(i);
            ObjectData data = ReadRow(where.ToString(), Values);
            if (data != null)
            {
                _Prefix = string.Empty;
                SetPrimaryKey(data);
                SaveDataToCache(data);
                return;
            }
            for (int i = 0; i < AttributeNames.Length; i++)
                Attributes.GetType().GetField(AttributeNames[i]).SetValue(Attributes, Values[i]);
        }

        /// <summary>
        /// Sets the key field that holds the given column (an owner's key) while it is unset.
        /// </summary>
        internal void SetForeignKey(string Column, int Key)
        {
            foreach (FieldInfo field in Attributes.GetType().GetFields())
                if (field.FieldType == typeof(int) && Column != Config.PrimaryKey && Config.GetColumn(field.Name) == Column && (int)field.GetValue(Attributes) == int.MinValue)
                    field.SetValue(Attributes, SetAttrribute(int.MinValue, Key));
        }

        #endregion

        #region Row access

        internal BusinessObjectConfig Config
        {
            get
            {
                BusinessObjectConfig config = _BusinessCore.Config.GetBusinessObject(GetType());
                if (config == null)
                    throw new EConstraintMissing(string.Format("{0} is not defined in the business configuration.", GetType().FullName));
                return config;
            }
        }

        private string CacheKey
        {
            get { return "$$__" + GetType().FullName.ToUpper() + "_ByPK_&_"; }
        }

        private string Column(string column)
        {
            return _Prefix.Length == 0 ? column : _Prefix + "_" + column;
        }

        private Type PropertyType(string PropertyName)
        {
            PropertyInfo property = GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (property != null)
                return property.PropertyType;
            return Type.GetType(((BusinessObjectConfig)_BusinessCore.Config.BusinessObjects[PropertyName.ToUpper()]).Type);
        }

        /// <summary>
        /// The first row of the object's table that meets the condition (@p0, @p1, ... are the
        /// values), or null.
        /// </summary>
        private ObjectData ReadRow(string condition, params object[] values)
        {
            SqlParameter[] parameters = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
                parameters[i] = new SqlParameter("@p" + i, values[i] ?? DBNull.Value);
            string sql = string.Format("SELECT * FROM [{0}] WHERE {1}", Config.TableName, condition);
            using (SqlDataReader reader = _BusinessCore.DBEngineMod.ExecuteReader(CommandType.Text, sql, parameters))
            {
                if (!reader.Read())
                    return null;
                ObjectData data = new ObjectData();
                data.Load(reader);
                return data;
            }
        }

        private object[] AttributeValues()
        {
            FieldInfo[] fields = Attributes.GetType().GetFields();
            object[] values = new object[fields.Length];
            for (int i = 0; i < fields.Length; i++)
                values[i] = fields[i].GetValue(Attributes);
            return values;
        }

        private void FillAttributes(ObjectData Data)
        {
            BaseAttributes empty = (BaseAttributes)Activator.CreateInstance(Attributes.GetType());
            foreach (FieldInfo field in Attributes.GetType().GetFields())
            {
                string column = Config.GetColumn(field.Name);
                if (column == null || !Data.Contains(Column(column)))
                    continue;
                object value = Data[Column(column)];
                field.SetValue(Attributes, value == null ? field.GetValue(empty) : Convert.ChangeType(value, field.FieldType));
            }
        }

        /// <summary>
        /// The mapped columns and their values; a field holding Int32.MinValue or DateTime.MinValue
        /// is written as NULL.
        /// </summary>
        private List<SqlParameter> ColumnValues(bool withKey)
        {
            List<SqlParameter> values = new List<SqlParameter>();
            foreach (FieldInfo field in Attributes.GetType().GetFields())
            {
                string column = Config.GetColumn(field.Name);
                if (column == null || (!withKey && column == Config.PrimaryKey))
                    continue;
                object value = field.GetValue(Attributes);
                if (value == null || value.Equals(int.MinValue) || value.Equals((double)int.MinValue) || value.Equals(DateTime.MinValue))
                    value = DBNull.Value;
                values.Add(new SqlParameter("@" + column, value));
            }
            return values;
        }

        private void InsertRow()
        {
            bool keyGiven = PrimaryKey != int.MinValue;
            List<SqlParameter> values = ColumnValues(keyGiven);
            StringBuilder columns = new StringBuilder();
            StringBuilder names = new StringBuilder();
            foreach (SqlParameter value in values)
            {
                columns.Append(columns.Length == 0 ? "" : ", ").Append("[").Append(value.ParameterName.Substring(1)).Append("]");
                names.Append(names.Length == 0 ? "" : ", ").Append(value.ParameterName);
            }
            string sql = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", Config.TableName, columns, names);
            if (keyGiven)
                _BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.Text, sql, values.ToArray());
            else
                Attributes.SetPrimaryKey(Convert.ToInt32(_BusinessCore.DBEngineMod.ExecuteScalar(CommandType.Text, sql + "; SELECT SCOPE_IDENTITY()", values.ToArray())));
        }

        private void UpdateRow()
        {
            List<SqlParameter> values = ColumnValues(false);
            StringBuilder set = new StringBuilder();
            foreach (SqlParameter value in values)
                set.Append(set.Length == 0 ? "" : ", ").Append("[").Append(value.ParameterName.Substring(1)).Append("] = ").Append(value.ParameterName);
            values.Add(new SqlParameter("@PrimaryKey", PrimaryKey));
            _BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.Text, string.Format("UPDATE [{0}] SET {1} WHERE [{2}] = @PrimaryKey", Config.TableName, set, Config.PrimaryKey), values.ToArray());
            _BusinessCore.Cache.Remove(CacheKey, PrimaryKey.ToString());
        }

        /// <summary>
        /// Deletes the row; ISObjects only mark theirs as deleted.
        /// </summary>
        protected virtual void DeleteRow()
        {
            if (ObjectNotSaved)
                return;
            _BusinessCore.DBEngineMod.ExecuteNonQuery(CommandType.Text, string.Format("DELETE FROM [{0}] WHERE [{1}] = @PrimaryKey", Config.TableName, Config.PrimaryKey),
                new SqlParameter[] { new SqlParameter("@PrimaryKey", PrimaryKey) });
            _BusinessCore.Cache.Remove(CacheKey, PrimaryKey.ToString());
        }

        #endregion
    }
}
