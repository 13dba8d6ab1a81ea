using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

namespace Designer.Tests
{
    public class DesignerHostTests : IClassFixture<SqlServerFixture>
    {
        private static readonly Guid ContentPanelID = new Guid("{3EA6C474-9FF0-4d18-A3BE-AD2DBD6B24DB}");
        private readonly SqlServerFixture server;

        public DesignerHostTests(SqlServerFixture server)
        {
            this.server = server;
            BusinessCore core = server.NewCore();
            if (core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT [intIDAccount] FROM [Account] WHERE [strUsername] = N'admin'") == null)
            {
                Account admin = new Account(core);
                admin.Username = "admin";
                admin.Password = "admin";
                admin.Save();
            }
        }

        /// <summary>
        /// An installed layout whose config points at this test's database; its Modules folder holds
        /// the given module files.
        /// </summary>
        private string Layout(params string[] modules)
        {
            string dist = Path.Combine(SqlServerFixture.RepoRoot(), "dist");
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string folder in new[] { "Bin", "Languages", "serverconfig", "Config" })
            {
                Directory.CreateDirectory(Path.Combine(root, folder));
                foreach (string file in Directory.GetFiles(Path.Combine(dist, folder)))
                    File.Copy(file, Path.Combine(root, folder, Path.GetFileName(file)));
            }
            Directory.CreateDirectory(Path.Combine(root, "Modules"));
            foreach (string module in modules)
                File.Copy(Path.Combine(dist, "Modules", module), Path.Combine(root, "Modules", module));
            ConfigManager config = new ConfigManager();
            config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
            config.WriteValue("Shop.DatabaseLayer.ConnectionString.0", "CS", server.ConnectionString);
            config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
            return root;
        }

        private static MainForm Start(string root)
        {
            MainForm form = Program.CreateMainForm(root);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void StartsWithTheModulesMenusAndDockPanelAndClosesCleanly()
        {
            MainForm form = Start(Layout("ContentPanel.dll"));
            ToolStripMenuItem top = form.MainMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "#41");
            Assert.Equal(new[] { "#42", "#43", "#2359" }, top.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            DockPanelInfo panel = form.DockPanels.Single();
            Assert.Equal("#40", panel.PanelCaption);
            Control content = panel.DockPanelInstance.Controls.Cast<Control>().Single(c => c.Name == "ContentPanelControl");

            form.Close();
            Assert.True(content.IsDisposed);
        }

        [Fact]
        public void ContentPanelMenuListsTheOpenWindowsAndActivatesTheChosenOne()
        {
            MainForm form = Start(Layout("ContentPanel.dll"));
            Form other = new Form();
            other.Text = "Other window";
            other.Show();
            other.WindowState = FormWindowState.Minimized;
            ToolStripMenuItem top = form.MainMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "#41");
            ToolStripMenuItem windows = top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "#2359");
            top.ShowDropDown();
            windows.ShowDropDown();
            ToolStripItem entry = windows.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Other window");
            entry.PerformClick();
            Assert.Equal(FormWindowState.Normal, other.WindowState);
            other.Close();
            form.Close();
        }

        [Fact]
        public void WindowPlacementIsRestoredOnTheNextStart()
        {
            string root = Layout("ContentPanel.dll");
            MainForm first = Start(root);
            first.Bounds = new Rectangle(60, 40, 800, 600);
            first.Close();

            MainForm second = Start(root);
            Assert.Equal(new Rectangle(60, 40, 800, 600), second.Bounds);
            second.Close();
        }

        [Fact]
        public void NoModuleIsReportedAndAnUnknownModuleMethodGivesNull()
        {
            MainForm empty = Start(Layout());
            Assert.Equal(new ENoModulesFound().Message, empty.StatusText);
            empty.Close();

            MainForm form = Start(Layout("ContentPanel.dll"));
            Assert.Null(form.Infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(ContentPanelID, "NoSuchMethod"));
            form.Close();
        }
    }
}
