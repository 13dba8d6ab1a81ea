using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    /// <summary>
    /// The last page of the first-run wizard: the question of the shop's server. It keeps nothing;
    /// Finish ends the wizard.
    /// </summary>
    public class QuestionForServer : UserControl, IWizardPage
    {
        private DefaultWizard wizard;

        public QuestionForServer()
        {
            Label question = new Label();
            question.Dock = DockStyle.Fill;
            // Needs InstanceInfo.Infrastructure to be set before the page is created.
            question.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.QuestionForServer);
            Controls.Add(question);
        }

        public static string Key
        {
            // PageKey returns this value, so the page can be named without an instance.
            get { return "QuestionForServer"; }
        }

        public string PageKey
        {
            get { return Key; }
        }

        public string PageCaption
        {
            get { return string.Empty; }
        }

        public string MainNextPageKey
        {
            // No next page: the empty key marks this page as the last.
            get { return string.Empty; }
        }

        public string NextPageKey
        {
            get { return MainNextPageKey; }
        }

        public DefaultWizard Wizard
        {
            get { return wizard; }
            set { wizard = value; }
        }

        /// <summary>
        /// There is nothing to check or keep, so it always passes.
        /// </summary>
        public bool ValidAndSave()
        {
            return true;
        }

        public string HelpKeyword
        {
            get { return string.Empty; }
        }

        public void Shown()
        {
        }

        public bool CanClose
        {
            get { return true; }
        }

        public void WizardClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
