using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.Modules;
using Xunit;

namespace Designer.GUI.Tests
{
    /// <summary>
    /// Part 010's dialogs under Xvfb with the installed language pack; the user acts from a timer.
    /// </summary>
    public class DialogTests
    {
        private static LanguageManager Language()
        {
            // Walks up from the test binary's folder to the folder holding Directory.Build.props.
            // If no ancestor has that file, dir becomes null and the loop throws
            // NullReferenceException.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            LanguageManager manager = new LanguageManager();
            manager.LanguageDirectory = Path.Combine(dir.FullName, "dist", "Languages");
            manager.LoadLanguages();
            // SelectLanguage returns false for an unknown code. Asserting here fails early, before
            // a dialog's string lookup throws ENoLanguageSelected.
            Assert.True(manager.SelectLanguage("cs-cz"));
            return manager;
        }

        /// <summary>Once a window of type T is open, lets the user act on it.</summary>
        private static Timer User<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // Only a visible form counts, so a dialog that exists but is not yet shown is not
                // touched. Polling runs every 200 ms on the UI thread, inside the modal dialog's
                // message loop.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Stopped before acting, so a later tick while act runs, or a second dialog of the
                // same type, never repeats the action.
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        private static Button FindButton(Form form, string name)
        {
            return (Button)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void HTMLDialogShowsTheMessageWithButtonsAndReturnsThePressedOne()
        {
            string label = null, yes = null, no = null, cancel = null;
            // The timer must be running before Show, because Show blocks until the button closes
            // the dialog. Disposing the timer stops it if the dialog never appeared.
            using (User<DropShadowForm>(form =>
            {
                label = form.Controls.OfType<AVHTMLLabel>().Single().Text;
                yes = FindButton(form, "yesButton").Text;
                no = FindButton(form, "noButton").Text;
                cancel = FindButton(form, "cancelButton").Text;
                FindButton(form, "noButton").PerformClick();
            }))
            {
                DialogResult result = StandardHTMLDialog.Show("Smazat", "Smazat produkt <b>Stůl</b>?",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, Language());
                Assert.Equal(DialogResult.No, result);
            }
            Assert.Equal("Smazat produkt <b>Stůl</b>?", label);
            // The three captions come from the language pack, in yes, no, cancel order.
            Assert.Equal(new[] { "#11", "#12", "#13" }, new[] { yes, no, cancel });
        }

        [Fact]
        public void InputQueryReturnsTheUsersTextAndChoice()
        {
            DesignerInfrastructure infrastructure = new DesignerInfrastructure(null, null, null, null, null, Language(),
                null, null, null, null, null, null);
            string okText = null;
            string result;
            using (User<InputQueryForm>(query =>
            {
                okText = query.ButtonOK.Text;
                query.LabeledEdit.Text = "Doplňky";
                query.ButtonOK.PerformClick();
            }))
                Assert.True(InputQuery.Show("Nová kategorie", "", "Kategorie", "Název", "Kategorie 1", infrastructure, out result));
            Assert.Equal("Doplňky", result);
            // The OK caption must come from the manager passed in through the infrastructure.
            Assert.Equal(infrastructure.LanguageManager.GetString(Constants.FormInputQueryButtonOK), okText);

            using (User<InputQueryForm>(query => query.ButtonCancel.PerformClick()))
                Assert.False(InputQuery.Show("Nová kategorie", "", "Kategorie", "Název", "Kategorie 1", infrastructure, out result));
            // Cancel returns false and leaves result empty, not the default "Kategorie 1".
            Assert.Equal(String.Empty, result);
        }
    }
}
