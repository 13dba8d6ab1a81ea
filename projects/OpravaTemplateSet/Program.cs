/*
 * Reads the database connection string from config.xml in a serverconfig folder and builds a
 * BusinessCore over it with caching off. It then deletes the template set named 'Robin' with its
 * templates and empties the template usage table. Next it logs in as Guest and reads template XML,
 * keying each element by its UniqueID. Existing template-set objects whose UniqueID matches a key
 * are reloaded from that element and the key is dropped. Every key left afterwards is then loaded
 * into an object obtained by external ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.Logging;
using Quaretix.ValleTra.Misc.Cache;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Modules;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer.DataExchangeConfig;
using Quaretix.ValleTra.Misc.General;

namespace OpravaTemplateSet
{
    class Program
    {
        static void Main(string[] args)
        {
            string programDir = Path.GetDirectoryName(Application.ExecutablePath);
            DirectoryInfo parentDir = Directory.GetParent(programDir);

            // serverconfig sits beside the program's own folder, so an executable in C:\App\bin
            // reads C:\App\serverconfig\config.xml.
            string configDir = Path.Combine(parentDir.FullName, "serverconfig");

            ConfigManager configManager = new ConfigManager();
            configManager.LoadConfig(Path.Combine(configDir, "config.xml"));

            string connectionString = configManager.ReadValue("Shop.DatabaseLayer", "SqlConnectionString");

            DBEngine dbEngineMod = new DBEngine(connectionString);
            
            LogObject logObject = new LogObject();

            CacheManager cacheManager = new CacheManager();
            cacheManager.Enabled = false;

            Hashtable businessDllAttributes = new Hashtable();
            // The module config path read from config.xml is taken as relative to the serverconfig
            // folder.
            businessDllAttributes.Add("ConfigPath", Path.Combine(configDir, configManager.ReadValue("Shop.Modules", "ConfigPath")));
            BusinessLayerConfig businessConfig = new BusinessLayerConfig(configDir);

            BusinessCore businessCore = new BusinessCore(dbEngineMod, logObject, cacheManager, businessDllAttributes, businessConfig);
            object tsInfo = businessCore.DBEngineMod.ExecuteScalar(CommandType.Text, String.Format("SELECT intIDTemplateSet From [Lay_TemplateSet] WHERE strName='Robin'"));
            // ExecuteScalar yields null when no set has that name, in which case nothing is
            // deleted.
            if (tsInfo != null)
            {
                int idTS = Convert.ToInt32(tsInfo);
                // One batch removes the set's Lay_Template rows first and then the Lay_TemplateSet
                // row, both filtered by the same id.
                string SQL = @"DELETE [Lay_Template]
                            WHERE [intIDTemplateSet] = {0}
                            DELETE [Lay_TemplateSet] WHERE [intIDTemplateSet] = {0}";
                SQL = String.Format(SQL, idTS);
                businessCore.DBEngineMod.ExecuteNonQuery(System.Data.CommandType.Text, SQL);
           }

            // Clears every template usage row, not only those of the deleted set.
            businessCore.DBEngineMod.ExecuteNonQuery(System.Data.CommandType.Text, String.Format("DELETE  LAY_TemplateUsage"));


            Session session = businessCore.Login("Guest", "guest");
            // The session works in the "Server" nest for all later object calls.
            session.UserNest = businessCore.GetNest("Server");

            XmlDocument dataDoc = new XmlDocument();
            dataDoc.Load(@"d:\Temp\template.xml");

            Dictionary<string, XmlElement> nodes = GetNodes(dataDoc);

            XmlDocument configDoc = new XmlDocument();
            configDoc.Load(@"d:\temp\templConfig.xml");
            // "TEMPLATE" selects the mapping whose RootItem drives each LoadFromXml call below.
            ExchConfig exchConfig = new ExchConfig(configDoc, "TEMPLATE");


            BasicCollection collection = businessCore.GetCollectionByISObjectType((int)ValleTraObjectTypes.TemplateSet);
            for (int i = 0; i < collection.Count; i++)
            {
                string extID = (collection[i] as ISObjectBase).UniqueID;
                if (nodes.ContainsKey(extID))
                {
                    XmlElement data = nodes[extID];
                    (collection[i] as ISObjectBase).LoadFromXml(data, exchConfig.RootItem);
                    // Removing the key marks the element as handled, so the next loop only sees
                    // elements with no matching object.
                    nodes.Remove(extID);
                }
            }

            // Keys still present here had no existing object with that UniqueID.
            foreach (string extID in nodes.Keys) 
            {
                ISObjectType t = businessCore.GetISObjectTypeByConfigName("TEMPLATE");
                ISObjectBase newObject = businessCore.GetISObjectByExternalID(t,extID); 
                XmlElement data = nodes[extID];
                newObject.LoadFromXml(data, exchConfig.RootItem);
            }
        }


        static private Dictionary<string, XmlElement> GetNodes(XmlDocument data)
        {
            Dictionary<string, XmlElement> result = new Dictionary<string, XmlElement>();

            foreach (XmlElement element in data.DocumentElement.ChildNodes)
            {
                string UniqueIDStr = StaticFunctions.GetAttributeValue(element, "UniqueID");
                // Assigning through the indexer lets a later element with a repeated UniqueID
                // replace the earlier one instead of throwing.
                result[UniqueIDStr] = element;
            }

            return result;
        }
    }
}
