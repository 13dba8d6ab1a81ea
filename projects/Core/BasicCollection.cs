using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Modules;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Business objects read by a query: the business config's query of the collection's name, or
    /// else every row of the item type (for an owned collection, those holding the owner's key).
    /// Items are read on first use unless the collection is filled by hand; removed items are
    /// deleted and the others saved by SaveCollection.
    /// </summary>
    public class BasicCollection : ValleTraCollection
    {
        protected BusinessCore _BusinessCore;
        private string _Name;
        private BaseBusinessObject _ParentObject;
        private BusinessObjectConfig _ItemConfig;
        private List<BaseBusinessObject> _Items;
        private List<BaseBusinessObject> _Removed = new List<BaseBusinessObject>();
        private bool _ManuallyFilled;
        private DynamicSql _DynamicSql = new DynamicSql();

        public BasicCollection()
        {
            _ManuallyFilled = true;
        }

        /// <summary>
        /// A typed view of another collection: the same items and query.
        /// </summary>
        public BasicCollection(BasicCollection ParentCollection)
        {
            _BusinessCore = ParentCollection._BusinessCore;
            _Name = ParentCollection._Name;
            _ParentObject = ParentCollection._ParentObject;
            _ItemConfig = ParentCollection._ItemConfig;
            _ManuallyFilled = ParentCollection._ManuallyFilled;
            _DynamicSql = ParentCollection._DynamicSql;
            _Items = ParentCollection.Items;
            _Removed = ParentCollection._Removed;
        }

        public BasicCollection(BusinessCore inpBussinessCore, string inpName)
        {
            _BusinessCore = inpBussinessCore;
            _Name = inpName;
        }

        public BasicCollection(BusinessCore inpBussinessCore, string inpName, BaseBusinessObject Owner)
            : this(inpBussinessCore, inpName)
        {
            _ParentObject = Owner;
        }

        internal BasicCollection(BusinessCore inpBussinessCore, BusinessObjectConfig ItemConfig)
            : this(inpBussinessCore, ItemConfig.Name)
        {
            _ItemConfig = ItemConfig;
        }

        internal virtual BaseModule Get_Module()
        {
            return null;
        }

        /// <summary>
        /// Whatever the user of the collection keeps with it (printing: the collection's name).
        /// </summary>
        public object Tag;

        public bool ManuallyFilled
        {
            get { return _ManuallyFilled; }
            set { _ManuallyFilled = value; }
        }

        public BaseBusinessObject ParentObject
        {
            get { return _ParentObject; }
        }

        public DynamicSql DynamicSql
        {
            get { return _DynamicSql; }
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override object this[int index]
        {
            get { return GetObject(index); }
        }

        public BaseBusinessObject GetObject(int index)
        {
            return Items[index];
        }

        /// <summary>
        /// The items (what foreach goes through).
        /// </summary>
        public new System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public void Add(BaseBusinessObject Item)
        {
            Items.Add(Item);
        }

        /// <summary>
        /// Takes the item out; a stored item is deleted by the next SaveCollection.
        /// </summary>
        public void Remove(int index)
        {
            BaseBusinessObject item = Items[index];
            Items.RemoveAt(index);
            if (!item.ObjectNotSaved)
            {
                item.SignedAsDeleted(true);
                _Removed.Add(item);
            }
        }

        /// <summary>
        /// Takes every item out; stored ones are deleted by the next SaveCollection.
        /// </summary>
        public new void Clear()
        {
            while (Count > 0)
                Remove(0);
        }

        public void ClearItems()
        {
            Clear();
        }

        /// <summary>
        /// Takes the item out of the list only; nothing is deleted.
        /// </summary>
        public void ClearItemFromMemoryAndList(int index)
        {
            Items.RemoveAt(index);
        }

        /// <summary>
        /// Deletes the removed items and saves the others, new items of an owned collection with
        /// the owner's key.
        /// </summary>
        public void SaveCollection(bool CheckVersion)
        {
            foreach (BaseBusinessObject item in _Removed)
                item.Save(CheckVersion);
            _Removed.Clear();
            if (_Items == null)
                return;
            foreach (BaseBusinessObject item in _Items)
            {
                if (_ParentObject != null)
                    item.SetForeignKey(_ParentObject.Config.PrimaryKey, _ParentObject.PrimaryKey);
                item.Save(CheckVersion);
            }
        }

        /// <summary>
        /// Drops the items so that they are read again on next use.
        /// </summary>
        public void Refresh()
        {
            _Items = null;
            _Removed.Clear();
        }

        internal EnumBaseBusinessObject.EnumSaveState GetSaveState()
        {
            if (_Removed.Count > 0)
                return EnumBaseBusinessObject.EnumSaveState.UPDATED;
            if (_Items != null)
                foreach (BaseBusinessObject item in _Items)
                    if (item.GetTotalSaveState() != EnumBaseBusinessObject.EnumSaveState.UNCHANGED)
                        return EnumBaseBusinessObject.EnumSaveState.UPDATED;
            return EnumBaseBusinessObject.EnumSaveState.UNCHANGED;
        }

        private List<BaseBusinessObject> Items
        {
            get
            {
                if (_Items == null)
                {
                    _Items = new List<BaseBusinessObject>();
                    if (!_ManuallyFilled)
                        Load();
                }
                return _Items;
            }
        }

        private void Load()
        {
            BusinessLayerConfig config = _BusinessCore.Config;
            List<string> conditions = new List<string>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            DynSqlConfig query = config.GetQuery(_Name);
            if (query == null)
                query = DefaultQuery(config, conditions);
            SelectedTable itemTable = query.SelectedTables[0];
            BusinessObjectConfig itemConfig = (BusinessObjectConfig)config.BusinessObjects[itemTable.ObjectType.ToUpper()];

            string filter = _DynamicSql.FilterRoot.ToSql(query, parameters);
            if (filter.Length > 0)
                conditions.Add(filter);
            string where = string.Join(" AND ", conditions.ToArray());
            string sql = query.QueryBody
                .Replace(SqlReadQueryConfig.TAG_FIELDS, query.GenerateFields())
                .Replace(SqlReadQueryConfig.TAG_WHERE, where.Length == 0 ? string.Empty : "WHERE " + where)
                .Replace(SqlReadQueryConfig.TAG_ANDWHERE, where.Length == 0 ? string.Empty : "AND " + where)
                .Replace(SqlReadQueryConfig.TAG_ORDERBY, _DynamicSql.OrderingSql(query));
            AddTag(ref sql, parameters, SqlReadQueryConfig.TAG_IDOWNER, () => _ParentObject.PrimaryKey);
            AddTag(ref sql, parameters, SqlReadQueryConfig.TAG_CURRENTLANG, () => _DynamicSql.ForCurrentLang ? _BusinessCore.ActiveLanguage.IDLanguage : _BusinessCore.GetDefaultLanguageID());
            AddTag(ref sql, parameters, SqlReadQueryConfig.TAG_DEFAULTLANG, () => _BusinessCore.GetDefaultLanguageID());
            AddTag(ref sql, parameters, SqlReadQueryConfig.TAG_CURRENTUSER, () => _BusinessCore.UserSession.IDAccount);

            Type itemType = itemConfig.ObjectType;
            using (SqlDataReader reader = _BusinessCore.DBEngineMod.ExecuteReader(CommandType.Text, sql, parameters.ToArray()))
            {
                while (reader.Read())
                {
                    ObjectData data = new ObjectData();
                    data.Load(reader);
                    data.Tables.Add(new MappedTable() { Prefix = itemTable.Prefix });
                    _Items.Add((BaseBusinessObject)Activator.CreateInstance(itemType, _BusinessCore, data, null));
                }
            }
        }

        private static void AddTag(ref string sql, List<SqlParameter> parameters, string tag, Func<object> value)
        {
            if (sql.Contains(tag))
            {
                string name = "@" + tag.Trim('{', '}');
                sql = sql.Replace(tag, name);
                parameters.Add(new SqlParameter(name, value()));
            }
        }

        /// <summary>
        /// Every row of the item type; of an ISObject type only those not deleted; of an owned
        /// collection only those holding the owner's key.
        /// </summary>
        private DynSqlConfig DefaultQuery(BusinessLayerConfig config, List<string> conditions)
        {
            BusinessObjectConfig itemConfig = _ItemConfig ?? config.GetBusinessObject(IndexerItemType());
            DynSqlConfig query = new DynSqlConfig(config);
            SelectedTable table = query.AddNewSelectedTable();
            table.ObjectType = itemConfig.Name;
            table.Prefix = "I";
            table.TableAlias = "I";
            query.QueryBody = string.Format("SELECT {0} FROM [{1}] [I] {2} {3}", SqlReadQueryConfig.TAG_FIELDS, itemConfig.TableName, SqlReadQueryConfig.TAG_WHERE, SqlReadQueryConfig.TAG_ORDERBY);
            if (_ParentObject != null)
                conditions.Add(string.Format("[I].[{0}] = {1}", _ParentObject.Config.PrimaryKey, SqlReadQueryConfig.TAG_IDOWNER));
            if (itemConfig.ISObjectType != int.MinValue)
                conditions.Add("[I].[intIDISObject] IN (SELECT [intIDISObject] FROM [ISObject] WHERE ISNULL([bitIsDeleted], 0) = 0)");
            return query;
        }

        /// <summary>
        /// The item type of the collection's typed indexer.
        /// </summary>
        private Type IndexerItemType()
        {
            for (Type type = GetType(); type != typeof(BasicCollection); type = type.BaseType)
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (property.GetIndexParameters().Length == 1 && typeof(BaseBusinessObject).IsAssignableFrom(property.PropertyType))
                        return property.PropertyType;
            throw new EConstraintMissing(string.Format("No query {0} is defined in the business configuration.", _Name));
        }
    }
}
