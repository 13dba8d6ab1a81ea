using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule.DataConvertorWizard
{
    /// <summary>
    /// A page of the convert wizard that only tells what happens (InfoPageControl before the
    /// conversion, ConfirmPageControl after it, the last page).
    /// </summary>
    public class InfoPageControl : UserControl, IWizardPage
    {
        private Label lblText = new Label();

        /// <summary>
        /// Pages after it reuse this page through the protected constructor, passing their own text
        /// ID.
        /// </summary>
        public InfoPageControl() : this(LanguageManager.KeyStrings.convertInfo) { }

        protected InfoPageControl(int textID)
        {
            lblText.Dock = DockStyle.Fill;
            // The text is read once, when the page is made.
            lblText.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(textID);
            Controls.Add(lblText);
        }

        public static string Key { get { return "InfoPageControl"; } }

        public virtual string PageKey { get { return Key; } }

        public string PageCaption { get { return InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.convertCaption); } }

        public virtual string MainNextPageKey { get { return ConvertPageControl.Key; } }

        /// <summary>
        /// This goes through the virtual MainNextPageKey, so a subclass changes the next page by
        /// overriding that alone.
        /// </summary>
        public string NextPageKey { get { return MainNextPageKey; } }

        public DefaultWizard Wizard { get; set; }

        public string HelpKeyword { get { return string.Empty; } }

        public bool CanClose { get { return true; } }

        public bool ValidAndSave()
        {
            return true;
        }

        public virtual void Shown()
        {
        }

        public void WizardClosing(object sender, FormClosingEventArgs e)
        {
        }
    }

    public class ConfirmPageControl : InfoPageControl
    {
        public ConfirmPageControl() : base(LanguageManager.KeyStrings.convertDone) { }

        /// <summary>
        /// A static Key cannot be overridden, so PageKey must also be overridden below; otherwise
        /// it would return "InfoPageControl".
        /// </summary>
        public static new string Key { get { return "ConfirmPageControl"; } }

        public override string PageKey { get { return Key; } }

        public override string MainNextPageKey { get { return string.Empty; } }

        /// <summary>
        /// The conversion is done: there is no way back.
        /// </summary>
        public override void Shown()
        {
            // Wizard has to be set before Shown is called.
            Wizard.DisableMoveToBackStep();
        }
    }
}
