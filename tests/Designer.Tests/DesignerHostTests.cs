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
        /// <summary>
        /// The identity under which the content panel module is invoked below.
        /// </summary>
        private static readonly Guid ContentPanelID = new Guid("{3EA6C474-9FF0-4d18-A3BE-AD2DBD6B24DB}");
        private readonly SqlServerFixture server;

        public DesignerHostTests(SqlServerFixture server)
        {
            this.server = server;
            // Every test needs the admin account to start the designer.
            Host.AddAdmin(server.NewCore());
        }

        private string Layout(params string[] modules)
        {
            return Host.Layout(server, modules);
        }

        private static MainForm Start(string root)
        {
            return Host.Start(root);
        }

        [Fact]
        public void StartsWithTheModulesMenusAndDockPanelAndClosesCleanly()
        {
            MainForm form = Start(Layout("ContentPanel.dll"));
            ToolStripMenuItem top = form.MainMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "#41");
            // The module's menu items are checked in this exact order.
            Assert.Equal(new[] { "#42", "#43", "#2359" }, top.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            DockPanelInfo panel = form.DockPanels.Single();
            Assert.Equal("#40", panel.PanelCaption);
            Control content = panel.DockPanelInstance.Controls.Cast<Control>().Single(c => c.Name == "ContentPanelControl");

            form.Close();
            // Closing the main form disposes the controls of its dock panels.
            Assert.True(content.IsDisposed);
        }

        [Fact]
        public void ContentPanelMenuListsTheOpenWindowsAndActivatesTheChosenOne()
        {
            MainForm form = Start(Layout("ContentPanel.dll"));
            Form other = new Form();
            other.Text = "Other window";
            other.Show();
            // Minimized so that activating the window has to restore it.
            other.WindowState = FormWindowState.Minimized;
            ToolStripMenuItem top = form.MainMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "#41");
            ToolStripMenuItem windows = top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "#2359");
            // The window list is read only after both drop-downs open, so it has to include
            // windows opened before that.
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
            // With no module in the layout, the status bar shows the message of ENoModulesFound.
            Assert.Equal(new ENoModulesFound().Message, empty.StatusText);
            empty.Close();

            MainForm form = Start(Layout("ContentPanel.dll"));
            // An unknown method name gives null instead of throwing.
            Assert.Null(form.Infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(ContentPanelID, "NoSuchMethod"));
            form.Close();
        }
    }
}
