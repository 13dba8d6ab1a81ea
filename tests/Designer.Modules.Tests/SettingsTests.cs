using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Xunit;

// The designer's windows are driven on one thread: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Designer.Tests
{
    /// <summary>
    /// Helpers for finding controls and for acting on windows the designer opens while a test call
    /// is blocked.
    /// </summary>
    internal static class Ui
    {

        public static T Named<T>(Control parent, string name) where T : Control
        {
            // Exactly one control under the parent must have the name, or Single throws.
            return Host.All(parent).OfType<T>().Single(c => c.Name == name);
        }

        /// <summary>Once a visible window that matches is open, lets the user act on it.</summary>
        public static Timer When(Func<Form, bool> match, Action<Form> act)
        {
            // A Windows Forms timer ticks on the message loop, so it can act on a modal window
            // while the test's own call waits in it.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // The timer is stopped before acting, so a slow or modal action is not started
                // again on the next tick.
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        public static void Click(Control parent, string text)
        {
            // Hidden buttons with the same text are ignored. Exactly one visible button must
            // match.
            Host.All(parent).OfType<Button>().Single(b => b.Text == text && b.Visible).PerformClick();
        }

        /// <summary>The text of the next message box, which is closed.</summary>
        public static string CloseMessageBox(Action action)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                // The text comes from a non-public field read by reflection. If no field has that
                // name, GetField returns null and the tick throws.
                text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            };
            timer.Start();
            // The box must appear while the action runs. Otherwise the result is null.
            action();
            // Disposing the timer stops it, so it cannot close a message box shown later.
            timer.Dispose();
            return text;
        }
    }

    /// <summary>
    /// The settings module's SEO tab as the designer shows it from the tree.
    /// </summary>
    public class SettingsTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public SettingsTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
            Host.AddAdmin(core);
        }

        private static UserControl OpenSeo(MainForm form)
        {
            TreeView tree = Host.All(form).OfType<TreeView>().Single();
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "#2865");
            // DoEvents lets the selection be handled and the SEO page be created before it is
            // looked up.
            Application.DoEvents();
            return Ui.Named<UserControl>(form, "SeoSettings");
        }

        private static bool Save(UserControl seo)
        {
            // Three parents up from the SEO control is the object with SaveSettings. Its result
            // tells whether the values passed the checks and were saved.
            object host = seo.Parent.Parent.Parent;
            return (bool)host.GetType().GetMethod("SaveSettings").Invoke(host, null);
        }

        [Fact]
        public void FriendlyUrlOptionsShowInTheExampleAndAreKeptAcrossStarts()
        {
            string root = Host.Layout(server, "Settings.dll");
            MainForm form = Host.Start(root);
            UserControl seo = OpenSeo(form);
            Label example = Ui.Named<Label>(seo, "lblExampleURL");
            string plain = "http://www.domena.cz/scripts/shop.aspx?action=DoChangeLevel&Level=123\r\n"
                + "http://www.domena.cz/scripts/shop.aspx?action=DoViewProductDetail&ProductID=1234";
            Assert.Equal(plain, example.Text);
            Ui.Named<CheckBox>(seo, "cbFriendlyURLEnabled").Checked = true;
            Assert.Equal("http://www.domena.cz/kategorie/podkategorie/vlastni-nazev-kategorie.html/\r\n"
                + "http://www.domena.cz/kategorie/podkategorie/vlastni-nazev-vyrobku-[id=kat123].html", example.Text);

            // The options below change the example: no lowercasing (capital V), no category
            // levels, and the target domain in place of the shop's.
            Ui.Named<CheckBox>(seo, "cbLowercaseAll").Checked = false;
            Ui.Named<RadioButton>(seo, "rbLevelsStructure0").Checked = true;
            Ui.Named<RadioButton>(seo, "rbDomainRedirection3").Checked = true;
            Ui.Named<TextBox>(seo, "tbTargetDomain").Text = "shop.example";
            string changed = "http://shop.example/Vlastni-nazev-kategorie.html/\r\nhttp://shop.example/Vlastni-nazev-vyrobku-[id=kat123].html";
            Assert.Equal(changed, example.Text);
            Assert.True(Save(seo));
            form.Close();

            // A second start shows the values as read back from the store.
            form = Host.Start(root);
            seo = OpenSeo(form);
            Assert.False(Ui.Named<CheckBox>(seo, "cbLowercaseAll").Checked);
            Assert.Equal("shop.example", Ui.Named<TextBox>(seo, "tbTargetDomain").Text);
            Assert.Equal(changed, Ui.Named<Label>(seo, "lblExampleURL").Text);
            // A new core reads the stored value apart from the running form.
            Assert.Equal(false, new GlobalSettSection(server.NewCore(), "SEOSETTINGS").FindValue("FRIENDLYURL", "LOWERCASEALL"));
            // Without friendly URLs the redirection does not apply: the shop's own address, once.
            Ui.Named<CheckBox>(seo, "cbFriendlyURLEnabled").Checked = false;
            Assert.Equal(plain, Ui.Named<Label>(seo, "lblExampleURL").Text);
            form.Close();
        }

        [Fact]
        public void TargetDomainAndRedirectionStatusAreCheckedBeforeAnythingIsSaved()
        {
            MainForm form = Host.Start(Host.Layout(server, "Settings.dll"));
            UserControl seo = OpenSeo(form);
            Ui.Named<CheckBox>(seo, "cbFriendlyURLEnabled").Checked = true;
            Ui.Named<RadioButton>(seo, "rbDomainRedirection3").Checked = true;
            TextBox target = Ui.Named<TextBox>(seo, "tbTargetDomain");
            // Each Save below must refuse and show a message. One value is corrected at a time, so
            // each message belongs to the next check.
            target.Text = " ";
            Assert.Equal("#3478", Ui.CloseMessageBox(() => Assert.False(Save(seo))));
            target.Text = "http://shop.example";
            Assert.Equal("#3253", Ui.CloseMessageBox(() => Assert.False(Save(seo))));
            target.Text = "shop.example";
            Ui.Named<ComboBox>(seo, "cmbRedirectionToFriendlyUrlHttpStatus").Text = "301";
            Assert.Equal("#3252", Ui.CloseMessageBox(() => Assert.False(Save(seo))));
            // After the refusals, the status 301 was not stored.
            Assert.NotEqual("301", new GlobalSettSection(server.NewCore(), "SEOSETTINGS").FindValue("FRIENDLYURL", "REDIRECTIONTOFRIENDLYURLHTTPSTATUS"));
            form.Close();
        }
    }
}
