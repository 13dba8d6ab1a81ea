using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    /// <summary>
    /// A page of a DefaultWizard (a Control): known by its key, it names the key of the page that
    /// follows (empty or its own key: the last page).
    /// </summary>
    public interface IWizardPage
    {
        string PageKey { get; }
        string PageCaption { get; }
        string MainNextPageKey { get; }
        string NextPageKey { get; }
        DefaultWizard Wizard { get; set; }
        string HelpKeyword { get; }
        bool CanClose { get; }

        /// <summary>
        /// Checks and keeps the page's values before the wizard moves on; false stays on the page.
        /// </summary>
        bool ValidAndSave();

        void Shown();

        void WizardClosing(object sender, FormClosingEventArgs e);
    }
}
