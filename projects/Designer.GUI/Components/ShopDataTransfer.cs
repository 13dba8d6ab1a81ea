/*
 * Run drives every transfer: it reads the warehouse's shop connection settings, logs in, and
 * downloads the server's data for the sync type before any action. Download actions hand that
 * document to Import. The other actions build a local document with Export, drop rows the server
 * already holds unless uploading all, and send the rest. All calls of one instance share a cookie
 * container, so cookies set by the login are sent with the later calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Moves the data of a sync type (LAYOUT: the tables of the layout objects, Lay_*) between the
    /// shop's database and the shop's web server (its exchange service, calls UploadData and
    /// DownloadData): an upload of all replaces the server's copy, an upload of changes (and a sync)
    /// sends the rows that differ from it, a download replaces the local rows with the server's.
    /// </summary>
    internal class ShopDataTransfer
    {
        /// <summary>
        /// Only listed sync types map to tables; for any other type Tables yields nothing and
        /// Export sends an empty data element.
        /// </summary>
        private static readonly Dictionary<string, string> TablePrefixes = new Dictionary<string, string> { { "LAYOUT", "Lay_" } };

        private DesignerInfrastructure infrastructure;
        private string syncType;
        private string address;
        private CookieContainer cookies = new CookieContainer();

        public ShopDataTransfer(DesignerInfrastructure infrastructure, string syncType)
        {
            this.infrastructure = infrastructure;
            this.syncType = syncType;
        }

        /// <summary>
        /// Runs the strip's action (UploadAll, UploadChanges, Sync, DownloadAll, DownloadChanges) as
        /// the user of the shop connection of the infrastructure's warehouse.
        /// </summary>
        public void Run(string action)
        {
            // For warehouse index 2 the settings come from section Shop.Connection.2.
            string section = "Shop.Connection." + infrastructure.WarehouseIndex;
            address = Quaretix.ValleTra.Misc.General.ExchangeSoap.ServiceUrl(infrastructure.ConfigManager.ReadValue(section, "WWWAddress"));
            // bool.Parse throws FormatException on an answer other than true or false.
            if (!bool.Parse(Call("SimpleLogin", "user", infrastructure.ConfigManager.ReadValue(section, "ServerUser"),
                "password", infrastructure.ConfigManager.ReadValue(section, "ServerPassword"), "version", "1")))
                throw new WebException("The shop's server refused the login.");
            XmlDocument server = new XmlDocument();
            // This is fetched before uploads too, because the change-based uploads compare against
            // it.
            server.LoadXml(Call("DownloadData", "type", syncType));
            if (action.StartsWith("Download"))
            {
                // DownloadAll and DownloadChanges behave alike: both replace the local tables with
                // the server's rows.
                Import(server);
                return;
            }
            XmlDocument local = Export();
            // For Sync and UploadChanges a local row is dropped when its exact XML text occurs in
            // the server document, so a row that differs in any value, or only in attribute order,
            // is still sent.
            if (action != "UploadAll")
                foreach (XmlElement row in local.SelectNodes("data/table/row"))
                    if (server.DocumentElement.InnerXml.Contains(row.OuterXml))
                        row.ParentNode.RemoveChild(row);
            // The changes flag is the text false for UploadAll and true for Sync and
            // UploadChanges.
            Call("UploadData", "type", syncType, "changes", (action != "UploadAll").ToString().ToLower(), "data", local.OuterXml);
        }

        private IEnumerable<BusinessObjectConfig> Tables()
        {
            string prefix;
            if (TablePrefixes.TryGetValue(syncType, out prefix))
                foreach (BusinessObjectConfig item in infrastructure.BusinessCore.Config.BusinessObjects.Values)
                    if (item.TableName.StartsWith(prefix))
                        yield return item;
        }

        /// <summary>
        /// The rows of the type's tables: data/table (name, key column)/row, a column an attribute.
        /// </summary>
        private XmlDocument Export()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("data"));
            foreach (BusinessObjectConfig item in Tables())
            {
                XmlElement table = (XmlElement)document.DocumentElement.AppendChild(document.CreateElement("table"));
                table.SetAttribute("name", item.TableName);
                table.SetAttribute("key", item.PrimaryKey);
                using (SqlDataReader reader = infrastructure.DbEngine.ExecuteReader(CommandType.Text, "SELECT * FROM [" + item.TableName + "]"))
                    while (reader.Read())
                    {
                        XmlElement row = (XmlElement)table.AppendChild(document.CreateElement("row"));
                        // Null columns get no attribute; bools become 1 or 0, dates a fixed
                        // pattern with milliseconds, and other values invariant text, so 1.5 is
                        // written as 1.5 whatever the machine's culture.
                        for (int i = 0; i < reader.FieldCount; i++)
                            if (!reader.IsDBNull(i))
                                row.SetAttribute(reader.GetName(i), reader.GetValue(i) is bool ? ((bool)reader.GetValue(i) ? "1" : "0")
                                    : reader.GetValue(i) is DateTime ? ((DateTime)reader.GetValue(i)).ToString("yyyy-MM-dd HH:mm:ss.fff") : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                    }
            }
            return document;
        }

        /// <summary>
        /// Replaces the rows of each table the data holds.
        /// </summary>
        private void Import(XmlDocument data)
        {
            foreach (XmlElement table in data.SelectNodes("data/table"))
            {
                string name = table.GetAttribute("name");
                // Every table named in the document is emptied first, so a table with no row
                // elements ends up empty.
                infrastructure.DbEngine.ExecuteNonQuery(CommandType.Text, "DELETE FROM [" + name + "]");
                foreach (XmlElement row in table.SelectNodes("row"))
                {
                    List<string> columns = new List<string>();
                    List<SqlParameter> values = new List<SqlParameter>();
                    // Only the row's attributes are inserted, so a missing column takes its
                    // database default; values go as string parameters @p0, @p1 and so on, in
                    // attribute order.
                    foreach (XmlAttribute column in row.Attributes)
                    {
                        columns.Add("[" + column.Name + "]");
                        values.Add(new SqlParameter("@p" + values.Count, column.Value));
                    }
                    // IDENTITY_INSERT is on around each insert so identity key values are written
                    // as they arrive.
                    infrastructure.DbEngine.ExecuteNonQuery(CommandType.Text, string.Format("SET IDENTITY_INSERT [{0}] ON; INSERT INTO [{0}] ({1}) VALUES ({2}); SET IDENTITY_INSERT [{0}] OFF",
                        name, string.Join(", ", columns.ToArray()), string.Join(", ", values.ConvertAll(v => v.ParameterName).ToArray())), values.ToArray());
                }
            }
        }

        private string Call(string method, params string[] arguments)
        {
            // Each call gets a fresh request, since an HttpWebRequest can be sent only once; the
            // shared cookies keep the calls together.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.CookieContainer = cookies;
            return Quaretix.ValleTra.Misc.General.ExchangeSoap.Call(request, method, arguments);
        }
    }
}
