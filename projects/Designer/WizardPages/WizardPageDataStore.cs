using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.WizardPages
{
    /// <summary>
    /// The data store on the server chosen: a new one (page 2), whose tables and first data are
    /// made by the scripts of database/ in the installation (schema.sql, login.sql: the login
    /// admin / admin), or an existing one (page 9) with the designer's login to it. Finish saves
    /// it as a warehouse into the config and closes the wizard.
    /// </summary>
    public class WizardPageDataStore : UserControl, IWizardPage
    {
        private DesignerInfrastructure infrastructure;
        private Wizard wizard;
        private bool create;
        private Label lblTitle = new Label();
        private TextBox tbDatabase = new TextBox();
        private TextBox tbUser = new TextBox();
        private TextBox tbPassword = new TextBox();

        public WizardPageDataStore(bool create)
        {
            this.create = create;
            // Defaults: the database name "ValleTra" and the user "admin".
            tbDatabase.Text = "ValleTra";
            tbUser.Text = "admin";
            tbPassword.UseSystemPasswordChar = true;
            // When creating, the designer login is always admin / admin, so its fields are hidden.
            tbUser.Visible = tbPassword.Visible = !create;
            // Top-docked controls stack from the last one in the collection, so this reversed list
            // shows the title first and the password last.
            Controls.AddRange(new Control[] { tbPassword, tbUser, tbDatabase, lblTitle });
            foreach (Control control in Controls)
                control.Dock = DockStyle.Top;
            Padding = new Padding(20);
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return infrastructure; }
            set { infrastructure = value; }
        }

        public Wizard Wizard
        {
            get { return wizard; }
            set { wizard = value; }
        }

        public void UpdateGUI()
        {
            lblTitle.Text = infrastructure.LanguageManager.GetString(create ? 1668 : 1669);
        }

        public void PageShow(bool firstShow)
        {
            wizard.UpdateWizardButtons(true, true, true);
        }

        /// <summary>
        /// Creates or connects the data store and saves the warehouse; an error is shown and the
        /// page stays.
        /// </summary>
        public int GetNextPageIndex(bool nextBottonPressed)
        {
            WarehouseInfo warehouse = new WarehouseInfo();
            warehouse.ServerName = (string)wizard.InternalParameters["Server"];
            warehouse.ServerLogin = (string)wizard.InternalParameters["Login"];
            warehouse.ServerPassword = (string)wizard.InternalParameters["Password"];
            warehouse.DatabaseName = tbDatabase.Text.Trim();
            warehouse.WarehouseName = warehouse.DatabaseName;
            warehouse.UserLogin = create ? "admin" : tbUser.Text;
            warehouse.UserPassword = create ? "admin" : tbPassword.Text;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = warehouse.ServerName;
            builder.InitialCatalog = warehouse.DatabaseName;
            // An empty server login means Windows authentication. The "Login" parameter must be a
            // string, since null fails on Length.
            if (warehouse.ServerLogin.Length == 0)
                builder.IntegratedSecurity = true;
            else
            {
                builder.UserID = warehouse.ServerLogin;
                builder.Password = warehouse.ServerPassword;
            }
            warehouse.ConnectionString = builder.ConnectionString;
            warehouse.IsNew = true;
            try
            {
                using (SqlConnection connection = new SqlConnection(warehouse.ConnectionString))
                {
                    // Open uses the database name as its initial catalog, so that database must
                    // already exist on the server, also when creating.
                    connection.Open();
                    // Batches are split on lines holding only GO in capitals, and empty batches
                    // are skipped. There is no transaction: a failing batch leaves the earlier
                    // ones applied.
                    if (create)
                        foreach (string script in new string[] { "schema.sql", "login.sql" })
                            foreach (string batch in Regex.Split(File.ReadAllText(Path.Combine(Path.Combine(infrastructure.DesignerPaths.ApplicationRoot, "database"), script)), @"^\s*GO\s*$", RegexOptions.Multiline))
                                if (batch.Trim().Length > 0)
                                    using (SqlCommand command = new SqlCommand(batch, connection))
                                        command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
                StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(0), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returns -1 in both outcomes; only the DialogResult set below tells success
                // apart.
                return -1;
            }
            wizard.Warehouses.Add(warehouse);
            // Saves the whole list, the new warehouse with the ones already there.
            WarehouseInfo.SaveWarehouses(wizard.Warehouses, infrastructure);
            wizard.DialogResult = DialogResult.OK;
            return -1;
        }
    }
}
