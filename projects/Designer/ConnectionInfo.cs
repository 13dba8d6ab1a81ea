/*
 * Keeps each warehouse's database and connection settings and moves them between an in-memory list
 * and the configuration held by the infrastructure's ConfigManager. ReadWareHouses rebuilds the
 * list from numbered sections 0 to CSCount-1. SaveWarehouses writes the list back with the same
 * numbering, rewrites CSCount and saves the whole configuration to Config\config.xml under the
 * application root. List index i maps to suffix i of both a Shop.DatabaseLayer.ConnectionString
 * section and a Shop.Connection section, so reordering the list renumbers the sections on the next
 * save. Each WarehouseInfo holds a ConnectionInfo with the values from the second section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// Holds the values stored under one Shop.Connection.&lt;i&gt; section. Each property starts as
    /// an empty string and is passed to and from the configuration as text without conversion,
    /// FtpIsEnabled included.
    /// </summary>
    public class ConnectionInfo
    {
        public string FtpUser
        {
            get { return _FtpUser; }
            set { _FtpUser = value; }
        }

        public string FtpAddress
        {
            get { return _FtpAddress; }
            set { _FtpAddress = value; }
        }

        public string FtpPassword
        {
            get { return _FtpPassword; }
            set { _FtpPassword = value; }
        }

        public string WWWAddress
        {
            get { return _WWWAddress; }
            set { _WWWAddress = value; }
        }

        public string FtpIsEnabled
        {
            get { return _FtpIsEnabled; }
            set { _FtpIsEnabled = value; }
        }

        public string ServerUser
        {
            get { return _ServerUser; }
            set { _ServerUser = value; }
        }

        public string ServerPassword
        {
            get { return _ServerPassword; }
            set { _ServerPassword = value; }
        }

        private string _FtpUser = string.Empty;
        private string _FtpAddress = string.Empty;
        private string _FtpPassword = string.Empty;
        private string _WWWAddress = string.Empty;
        private string _FtpIsEnabled = string.Empty;
        private string _ServerUser = string.Empty;
        private string _ServerPassword = string.Empty;
    }

    /// <summary>
    /// Describes one configured warehouse: database server and credentials, business-layer login,
    /// display name and description, the stored connection string, and a nested ConnectionInfo.
    /// </summary>
    public class WarehouseInfo
    {
        private string warehouseName = string.Empty;
        private string warehouseDescription = string.Empty;
        private string databaseName = string.Empty;
        private string serverName = string.Empty;
        private string serverLogin = string.Empty;
        private string serverPassword = string.Empty;
        private string userLogin = string.Empty;
        private string userPassword = string.Empty;
        private string connectionString = string.Empty;
        /// <summary>
        /// ReadWareHouses sets this to false for every entry it loads from configuration.
        /// </summary>
        private bool isNew = false;
        /// <summary>
        /// Created with the object so ReadWareHouses can assign its properties directly. When no
        /// Shop.Connection section exists, its values stay empty strings.
        /// </summary>
        private ConnectionInfo _ConnectionInfo = new ConnectionInfo();
        private object tag;

        public ConnectionInfo ConnectionInfo
        {
            get { return _ConnectionInfo; }
            set { _ConnectionInfo = value; }
        }

        public string WarehouseName
        {
            get { return warehouseName; }
            set { warehouseName = value; }
        }

        public string WarehouseDescription
        {
            get { return warehouseDescription; }
            set { warehouseDescription = value; }
        }

        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public string ServerLogin
        {
            get { return serverLogin; }
            set { serverLogin = value; }
        }

        public string ServerPassword
        {
            get { return serverPassword; }
            set { serverPassword = value; }
        }

        public string UserLogin
        {
            get { return userLogin; }
            set { userLogin = value; }
        }

        public string UserPassword
        {
            get { return userPassword; }
            set { userPassword = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        /// <summary>
        /// Two entries are equal when the connection string, server name, database name and both
        /// login/password pairs match by ordinal string comparison. Name, description, IsNew, Tag
        /// and ConnectionInfo are ignored, so two warehouses that differ only in display name
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != this.GetType()) return false;

            return (this.ConnectionString == ((WarehouseInfo)obj).ConnectionString)
                && (this.UserPassword == ((WarehouseInfo)obj).UserPassword)
                && (this.UserLogin == ((WarehouseInfo)obj).UserLogin)
                && (this.ServerPassword == ((WarehouseInfo)obj).ServerPassword)
                && (this.ServerLogin == ((WarehouseInfo)obj).ServerLogin)
                && (this.ServerName == ((WarehouseInfo)obj).ServerName)
                && (this.DatabaseName == ((WarehouseInfo)obj).DatabaseName)
                    ;
        }

        /// <summary>
        /// Refills the caller's list in place rather than returning a new one, and drops any
        /// previous entries first.
        /// </summary>
        public static void ReadWareHouses(List<WarehouseInfo> warehouses, DesignerInfrastructure infrastructure)
        {
            warehouses.Clear();

            List<string> warehouseNames = new List<string>();

            int count = -1;
            // If CSCount is missing or is not a valid integer, TryParse overwrites the -1 with 0,
            // so the loop runs zero times and the list ends up empty. With CSCount "3", sections
            // 0, 1 and 2 are read.
            int.TryParse(infrastructure.ConfigManager.ReadValue("Shop.DatabaseLayer.Config", "CSCount"), out count);


            for (int i = 0; i <= count - 1; i++)
            {
                string section = ("Shop.DatabaseLayer.ConnectionString." + i);

                WarehouseInfo warehouseInfo = new WarehouseInfo();

                warehouseInfo.DatabaseName = infrastructure.ConfigManager.ReadValue(section, "DATABASENAME");
                warehouseInfo.ServerLogin = infrastructure.ConfigManager.ReadValue(section, "UID");
                warehouseInfo.ServerPassword = infrastructure.ConfigManager.ReadValue(section, "PWD");
                warehouseInfo.ServerName = infrastructure.ConfigManager.ReadValue(section, "SQLSERVER");
                warehouseInfo.UserLogin = infrastructure.ConfigManager.ReadValue(section, "BusinessLayerUID");
                warehouseInfo.UserPassword = infrastructure.ConfigManager.ReadValue(section, "BusinessLayerPWD");
                warehouseInfo.WarehouseName = infrastructure.ConfigManager.ReadValue(section, "ShopName");
                warehouseInfo.WarehouseDescription = infrastructure.ConfigManager.ReadValue(section, "Description");
                warehouseInfo.ConnectionString = infrastructure.ConfigManager.ReadValue(section, "CS");
                warehouseInfo.IsNew = false;

                // The %DEFAULT% marker is replaced by a localized text, so a later SaveWarehouses
                // writes back that text and not the marker.
                if (warehouseInfo.WarehouseDescription == "%DEFAULT%") warehouseInfo.WarehouseDescription = infrastructure.LanguageManager.GetString(29);

                section = ("Shop.Connection." + i);
                // The connection section is optional; without it the nested ConnectionInfo keeps
                // its empty defaults.
                if (infrastructure.ConfigManager.SectionExists(section))
                {
                    warehouseInfo.ConnectionInfo.FtpAddress = infrastructure.ConfigManager.ReadValue(section, "FtpAddress");
                    warehouseInfo.ConnectionInfo.FtpIsEnabled = infrastructure.ConfigManager.ReadValue(section, "FtpIsEnabled");
                    warehouseInfo.ConnectionInfo.FtpPassword = infrastructure.ConfigManager.ReadValue(section, "FtpPassword");
                    warehouseInfo.ConnectionInfo.FtpUser = infrastructure.ConfigManager.ReadValue(section, "FtpUser");
                    warehouseInfo.ConnectionInfo.ServerPassword = infrastructure.ConfigManager.ReadValue(section, "ServerPassword");
                    warehouseInfo.ConnectionInfo.ServerUser = infrastructure.ConfigManager.ReadValue(section, "ServerUser");
                    warehouseInfo.ConnectionInfo.WWWAddress = infrastructure.ConfigManager.ReadValue(section, "WWWAddress");
                }

                warehouses.Add(warehouseInfo);
            }
        }

        /// <summary>
        /// Writes the list in its current order as sections 0 to Count-1 and removes database
        /// sections numbered beyond the new count. It then saves the configuration file; the list
        /// itself is not modified.
        /// </summary>
        public static void SaveWarehouses(List<WarehouseInfo> warehouses, DesignerInfrastructure infrastructure)
        {
            int count = -1;
            // The old CSCount is read before it is overwritten, because it tells how many sections
            // may need deleting. An unparsable value gives 0, and nothing is deleted.
            int.TryParse(infrastructure.ConfigManager.ReadValue("Shop.DatabaseLayer.Config", "CSCount"), out count);

            // Counts down from the highest old index to the new count. With an old CSCount of 5
            // and 3 warehouses, sections 4 and 3 are deleted; when the list is as long or longer,
            // the loop does not run.
            for (int i = (count - 1); i > (warehouses.Count - 1); i--)
            {
                infrastructure.ConfigManager.DeleteSection("Shop.DatabaseLayer.ConnectionString." + i);
            }

            // The next ReadWareHouses reads exactly as many sections as are written below.
            infrastructure.ConfigManager.WriteValue("Shop.DatabaseLayer.Config", "CSCount", warehouses.Count.ToString());

            for (int i = 0; i <= warehouses.Count - 1; i++)
            {
                string section = ("Shop.DatabaseLayer.ConnectionString." + i);

                WarehouseInfo warehouseInfo = warehouses[i];

                infrastructure.ConfigManager.WriteValue(section, "CS", warehouseInfo.ConnectionString);
                infrastructure.ConfigManager.WriteValue(section, "SQLSERVER", warehouseInfo.ServerName, true);
                infrastructure.ConfigManager.WriteValue(section, "DATABASENAME", warehouseInfo.DatabaseName);
                infrastructure.ConfigManager.WriteValue(section, "UID", warehouseInfo.ServerLogin, true);
                infrastructure.ConfigManager.WriteValue(section, "PWD", warehouseInfo.ServerPassword, true);

                infrastructure.ConfigManager.WriteValue(section, "Description", warehouseInfo.WarehouseDescription);
                infrastructure.ConfigManager.WriteValue(section, "ShopName", warehouseInfo.WarehouseName);
                // The business-layer login and password are trimmed before writing, while the
                // in-memory values keep any whitespace. Both must be non-null here because Trim is
                // called on them.
                infrastructure.ConfigManager.WriteValue(section, "BusinessLayerUID", warehouseInfo.UserLogin.Trim(), true);
                infrastructure.ConfigManager.WriteValue(section, "BusinessLayerPWD", warehouseInfo.UserPassword.Trim(), true);
                // The Shop.Connection section for the same index is written on every save, so each
                // warehouse has one afterwards even if it was absent when read.
                section = ("Shop.Connection." + i);
                infrastructure.ConfigManager.WriteValue(section, "FtpAddress", warehouseInfo.ConnectionInfo.FtpAddress, true);
                infrastructure.ConfigManager.WriteValue(section, "FtpIsEnabled", warehouseInfo.ConnectionInfo.FtpIsEnabled, false);
                infrastructure.ConfigManager.WriteValue(section, "FtpPassword", warehouseInfo.ConnectionInfo.FtpPassword, true);
                infrastructure.ConfigManager.WriteValue(section, "FtpUser", warehouseInfo.ConnectionInfo.FtpUser, true);
                infrastructure.ConfigManager.WriteValue(section, "ServerPassword", warehouseInfo.ConnectionInfo.ServerPassword, true);
                infrastructure.ConfigManager.WriteValue(section, "ServerUser", warehouseInfo.ConnectionInfo.ServerUser, true);
                infrastructure.ConfigManager.WriteValue(section, "WWWAddress", warehouseInfo.ConnectionInfo.WWWAddress, true);
            }

            // None of the writes above reach disk until this call.
            infrastructure.ConfigManager.SaveConfig(System.IO.Path.Combine(infrastructure.DesignerPaths.ApplicationRoot, @"Config\config.xml"));
        }
    }
}
