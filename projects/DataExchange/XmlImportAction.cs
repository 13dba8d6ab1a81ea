using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.BusinessLayer.DataExchangeConfig;
using Quaretix.ValleTra.Misc.General;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.DataExchange
{
    /// <summary>
    /// Reads the exchange's data files into the shop: per node of the exchange config its file
    /// (IMPORTFile in InputDir) of DATA with one element per object (named by Property) and the
    /// object's UniqueID. The object of that UniqueID is updated, or made when there is none, with the
    /// node's values (child element name, property path; an object of another ISObject type by its
    /// UniqueID, a collection's objects anew from the child elements); Deleted="true" deletes it. A record that
    /// cannot be saved is noted and the action ends WITHERRORS.
    /// </summary>
    public class XmlImportAction : BaseExchangeAction
    {
        private BusinessCore _Core;
        private ExchangeConfig _ExchCfg;
        private string _InputDir;

        public XmlImportAction(BusinessCore Core, ExchangeConfig ExchCfg, string InputDir)
        {
            _Core = Core;
            _ExchCfg = ExchCfg;
            _InputDir = InputDir;
        }

        protected override void Load()
        {
            _Count = _ExchCfg.Configuration.ChildNodes.Count;
            base.Load();
        }

        protected override EnumFinishState ProcessAction()
        {
            EnumFinishState result = EnumFinishState.SUCCESS;
            foreach (XmlNode node in _ExchCfg.Configuration.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                string file = Path.Combine(_InputDir, StaticFunctions.GetAttributeValue(node, "IMPORTFile", node.Name + ".xml"));
                if (!File.Exists(file))
                    continue;
                ExchConfigItem item = new ExchConfigItem(node);
                BusinessObjectConfig config = ObjectConfig(StaticFunctions.GetAttributeValue(node, "ISOBJECTTYPE", node.Name));
                XmlDocument data = new XmlDocument();
                data.Load(file);
                XmlNodeList records = data.DocumentElement.SelectNodes(item.Property);
                Next(node.Name, records.Count, out _Cancel, EnumFinishState.UNDEFINED);
                for (int i = 0; i < records.Count && !_Cancel; i++)
                {
                    XmlElement record = (XmlElement)records[i];
                    try
                    {
                        Import(config, item, record);
                    }
                    catch (Exception e)
                    {
                        result = EnumFinishState.WITHERRORS;
                        Notes.Add(string.Format("{0} {1}: {2}", item.Property, record.GetAttribute("UniqueID"), (e.InnerException ?? e).Message));
                    }
                    Progress(i + 1, record.GetAttribute("UniqueID"), out _Cancel);
                }
                RunFinishSubAction(result);
                if (_Cancel)
                    return EnumFinishState.CANCELLED;
            }
            return result;
        }

        private void Import(BusinessObjectConfig Config, ExchConfigItem Item, XmlElement Record)
        {
            string uniqueID = Record.GetAttribute("UniqueID");
            ISObjectBase target = (ISObjectBase)Find(Config, uniqueID);
            if (target == null)
            {
                target = (ISObjectBase)Activator.CreateInstance(Config.ObjectType, _Core);
                target.ISObject.UniqueID = uniqueID;
            }
            if (Record.GetAttribute("Deleted") == "true")
                target.SignedAsDeleted(false);
            SetValues(target, Item, Record);
            target.Save();
        }

        /// <summary>
        /// The object of the config with the UniqueID, or null.
        /// </summary>
        private object Find(BusinessObjectConfig Config, string UniqueID)
        {
            object key = _Core.DBEngineMod.ExecuteScalar(CommandType.Text,
                string.Format("SELECT [T].[{0}] FROM [{1}] [T] INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [T].[intIDISObject] WHERE [O].[strUniqueID] = @uid", Config.PrimaryKey, Config.TableName),
                new SqlParameter[] { new SqlParameter("@uid", UniqueID) });
            return key == null ? null : Activator.CreateInstance(Config.ObjectType, _Core, Convert.ToInt32(key));
        }

        /// <summary>
        /// Sets the item's values from the record's elements: a value of an ISObject type is the
        /// object of that UniqueID (a record naming one the shop lacks fails); an item with child items
        /// fills a collection anew, one object per child element, except a product's prices: each sets
        /// the price of its currency and price list, the others stay.
        /// </summary>
        private void SetValues(BaseBusinessObject Target, ExchConfigItem Item, XmlElement Record)
        {
            foreach (ExchConfigItem value in Item.Items)
            {
                XmlElement element = Record[value.Name];
                if (element == null)
                    continue;
                int dot = value.Property.LastIndexOf('.');
                object owner = dot < 0 ? Target : Target.GetValue(value.Property.Substring(0, dot));
                PropertyInfo property = owner == null ? null : owner.GetType().GetProperty(value.Property.Substring(dot + 1));
                if (property == null)
                    continue;
                BasicCollection collection = value.Items.Count > 0 ? property.GetValue(owner, null) as BasicCollection : null;
                if (collection != null)
                {
                    ProductPriceCollection prices = collection as ProductPriceCollection;
                    if (prices == null)
                        collection.Clear();
                    Type itemType = collection.GetType().GetProperty("Item", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, null, new Type[] { typeof(int) }, null).PropertyType;
                    foreach (XmlElement line in element.SelectNodes(value.Items[0].Name))
                    {
                        BaseBusinessObject item = (BaseBusinessObject)Activator.CreateInstance(itemType, _Core);
                        SetValues(item, value.Items[0], line);
                        if (prices != null)
                            ((Product)owner).AddNewPrice(((Price)item).Currency, ((Price)item).PriceList).Value = ((Price)item).Value;
                        else
                            collection.Add(item);
                    }
                }
                else if (property.CanWrite && typeof(ISObjectBase).IsAssignableFrom(property.PropertyType))
                    property.SetValue(owner, element.InnerText.Length == 0 ? null : Find(_Core.Config.GetBusinessObject(property.PropertyType), element.InnerText)
                        ?? throw new System.Collections.Generic.KeyNotFoundException(value.Name + " " + element.InnerText), null);
                else if (property.CanWrite)
                    property.SetValue(owner, XmlFormatter.Parse(element.InnerText, property.PropertyType), null);
            }
        }

        private BusinessObjectConfig ObjectConfig(string ISObjectType)
        {
            return _Core.GetObjectConfig(_Core.GetISObjectTypeByConfigName(ISObjectType.ToUpper()).IDISObjectType) ?? throw new EISObjectTypeNotExists(ISObjectType);
        }
    }
}
