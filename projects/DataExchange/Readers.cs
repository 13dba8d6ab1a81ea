using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.DataExchange
{
    public class EISObjectTypeNotExists : Exception
    {
        public EISObjectTypeNotExists(string ISObjectTypeConfig)
            : base(string.Format("The object type {0} does not exist.", ISObjectTypeConfig)) { }
    }

    /// <summary>
    /// A property value the exported objects must have.
    /// </summary>
    public class DefaultProps
    {
        public string Property;
        public string Value;
    }

    public static class StaticFuncs
    {
        /// <summary>
        /// The ISObject type of the config: its name ("ACCOUNT"), optionally followed by required
        /// property values ("ACCOUNT:IsDealer=true,Disabled=false") given back in Container; null for
        /// an unknown type.
        /// </summary>
        public static ISObjectType GetIsObjectType(BusinessCore Core, string ISObjectTypeConfig, out List<DefaultProps> Container)
        {
            Container = new List<DefaultProps>();
            string[] parts = ISObjectTypeConfig.Split(new[] { ':' }, 2);
            if (parts.Length > 1)
                foreach (string pair in parts[1].Split(','))
                {
                    string[] nameValue = pair.Split('=');
                    Container.Add(new DefaultProps { Property = nameValue[0].Trim(), Value = nameValue[1].Trim() });
                }
            try
            {
                return Core.GetISObjectTypeByConfigName(parts[0].Trim().ToUpper());
            }
            catch (Misc.Exceptions.EdbItmNotExists)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The objects an export writes, by index.
    /// </summary>
    public interface IObjectReader
    {
        int Count { get; }
        BasicCollection Collection { get; }
        BaseBusinessObject GetObject(int index);
        void ClearItemFromMemory(int index);
        void ChangeExchangeConfig(Exporter.ExportConfigEventArgs args);
    }

    /// <summary>
    /// The objects of an ISObject type that have the required property values.
    /// </summary>
    public abstract class ObjectReader : IObjectReader
    {
        protected BusinessCore _Core;
        private BasicCollection _Collection;

        protected ObjectReader(BusinessCore Core, BasicCollection Objects, List<DefaultProps> Container)
        {
            _Core = Core;
            _Collection = Objects;
            if (Container.Count == 0)
                return;
            _Collection = new BasicCollection();
            for (int i = 0; i < Objects.Count; i++)
                if (Container.TrueForAll(p => XmlFormatter.Format(Objects.GetObject(i).GetValue(p.Property)) == p.Value))
                    _Collection.Add(Objects.GetObject(i));
        }

        public int Count { get { return _Collection.Count; } }

        public BasicCollection Collection { get { return _Collection; } }

        public BaseBusinessObject GetObject(int index) { return _Collection.GetObject(index); }

        /// <summary>
        /// The objects stay in the collection until the reader is dropped.
        /// </summary>
        public void ClearItemFromMemory(int index) { }

        /// <summary>
        /// Every object is written by the export's config.
        /// </summary>
        public void ChangeExchangeConfig(Exporter.ExportConfigEventArgs args) { }

        protected static BusinessObjectConfig ObjectConfig(BusinessCore Core, int ISObjectType)
        {
            return Core.GetObjectConfig(ISObjectType) ?? throw new EISObjectTypeNotExists(ISObjectType.ToString());
        }
    }

    /// <summary>
    /// Every object of the type that is not deleted.
    /// </summary>
    public class AllItemsReader : ObjectReader
    {
        public AllItemsReader(BusinessLayer.DataExchangeConfig.ExchConfig Config, BusinessCore Core, List<DefaultProps> Container)
            : this(Core.GetISObjectTypeByConfigName(Config.ISObjectType.ToUpper()).PrimaryKey, Core, Container) { }

        public AllItemsReader(int ISObjectType, BusinessCore Core, List<DefaultProps> Container)
            : base(Core, Core.GetCollectionByISObjectType(ISObjectType), Container) { }
    }

    /// <summary>
    /// The objects of the type, deleted ones too, that the last sp_prepare_changeobjects_* found saved
    /// after From.
    /// </summary>
    public class ChangeReader : ObjectReader
    {
        public ChangeReader(BusinessLayer.DataExchangeConfig.ExchConfig Config, BusinessCore Core, DateTime From, int ISObjectType, List<DefaultProps> Container)
            : this(Core, From, ISObjectType, Container) { }

        public ChangeReader(BusinessCore Core, DateTime From, int ISObjectType, List<DefaultProps> Container)
            : base(Core, Changed(Core, From, ObjectConfig(Core, ISObjectType)), Container) { }

        private static BasicCollection Changed(BusinessCore Core, DateTime From, BusinessObjectConfig Config)
        {
            Type type = Config.ObjectType;
            List<int> keys = new List<int>();
            string sql = string.Format("SELECT [T].[{0}] FROM [{1}] [T] INNER JOIN [SVR_CHANGEOBJECTS] [C] ON [C].[intIDISObject] = [T].[intIDISObject] WHERE [C].[datUpdated] > @datFrom ORDER BY [C].[datUpdated]",
                Config.PrimaryKey, Config.TableName);
            using (SqlDataReader reader = Core.DBEngineMod.ExecuteReader(CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@datFrom", From < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : From) }))
                while (reader.Read())
                    keys.Add(reader.GetInt32(0));
            BasicCollection objects = new BasicCollection();
            foreach (int key in keys)
                objects.Add((BaseBusinessObject)Activator.CreateInstance(type, Core, key));
            return objects;
        }
    }
}
