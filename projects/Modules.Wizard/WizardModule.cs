using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Menu;

namespace Quaretix.ValleTra.Designer.Modules.WizardModule
{
    /// <summary>
    /// The first-run wizard (the shop's name, default language and e-mail addresses): the designer
    /// starts it after loading the modules until the user asks not to see it again.
    /// </summary>
    public class WizardModule : IDesignerModule, IWizardModule
    {
        public Guid ModuleUniqueID
        {
            get { return new Guid("{5F0C9E2A-7B43-4D8E-A1F6-3C9D2B038038}"); }
        }

        public string ModuleName
        {
            get { return GetType().Name; }
        }

        public DesignerModuleInstanceType InstanceType
        {
            // No client control (ClientInstance is null) and no layout; Show runs the wizard as a
            // modal dialog.
            get { return DesignerModuleInstanceType.StandardMode; }
        }

        public DesignerModuleLayoutType LayoutType
        {
            get { return DesignerModuleLayoutType.NoLayout; }
        }

        public UserControl ClientInstance
        {
            get { return null; }
        }

        public bool CanDispose
        {
            get { return true; }
        }

        /// <summary>
        /// Until this computer's user has ticked "don't show again" on the start page.
        /// </summary>
        public bool ShowFirstRunWizardNeeded()
        {
            // The key that the start page's "don't show again" writes.
            string key = string.Format(WizardPageStart.SHOW_WIZARD_COMPUTER_USER_KEY, Environment.MachineName, Environment.UserName);
            // ValueExists comes first, so ReadBoolean never reads a missing key. Only a stored
            // true hides the wizard.
            return !InstanceInfo.Infrastructure.SQLConfig.ValueExists(WizardPageStart.CONFIG_SECTION_NAME, key) || !InstanceInfo.Infrastructure.SQLConfig.ReadBoolean(WizardPageStart.CONFIG_SECTION_NAME, key);
        }

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            // Must run before Show and before any page is created, because the pages read
            // InstanceInfo.Infrastructure.
            InstanceInfo.Infrastructure = infrastructure;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {
        }

        public void CreateTreeItems(TreeItems treeItems)
        {
        }

        public void CreateToolBars(ToolBars toolBars)
        {
        }

        public bool CreatingInstance()
        {
            // Nothing to create here; Show builds a new wizard each time.
            return true;
        }

        /// <summary>
        /// Shows the wizard and returns when it is closed.
        /// </summary>
        public bool Show(ScrollableControl clientArea)
        {
            // The using disposes the wizard once ShowDialog returns.
            using (DefaultWizard wizard = new DefaultWizard())
            {
                wizard.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DesignerMessageConstants.FirstRunWizard);
                // The pages are added before StartWizard, with QuestionForServer as the last one.
                wizard.AddWizardPage(new WizardPageStart());
                wizard.AddWizardPage(new QuestionForServer());
                wizard.StartWizard();
                // Without a client area, or with one that is not on a form, the dialog gets no
                // explicit owner.
                wizard.ShowDialog(clientArea == null ? null : clientArea.FindForm());
            }
            // Returns true however the wizard was closed.
            return true;
        }

        public bool DisposingInstance()
        {
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            return null;
        }
    }

    internal static class InstanceInfo
    {
        public static DesignerInfrastructure Infrastructure;
    }

    internal static class CodebookKeyConstants
    {
        public const int CB_Name = 6013;
    }

    internal static class DesignerMessageConstants
    {
        public const int WizardPageStart_LabelShopName = 3800;
        public const int WizardPageStart_LabelDefaultLanguage = 3801;
        public const int WizardPageStart_LabelEmails = 3802;
        public const int WizardPageStart_LabelDontShowAgain = 3803;
        public const int DefaultLanguage = 3804;
        public const int Error = 3805;
        public const int ExceptionMessageMustBeFilled = 3806;
        public const int FirstRunWizard = 3807;
        public const int QuestionForServer = 3808;
    }
}
