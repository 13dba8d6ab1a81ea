/*
 * A wizard page for export options: accounts and orders, all or changes only, synchronizing first,
 * and re-sending orders already exported. Shown copies values from the connector manager's
 * Settings into the controls and builds the two date labels. From then on each CheckedChanged
 * handler writes its control straight back to Settings, so Settings changes with every click, not
 * only in ValidAndSave. ValidAndSave persists Settings and may regenerate the connector
 * configuration. The page needs Wizard to be an ExchangeWizard before Shown or any handler runs.
 */
using Quaretix.ValleTra.Designer.Modules.WizardModule;
using System;
using System.Text;
using System.Windows.Forms;
using system=System;



using da=Quaretix.ValleTra.DataExchange;
using dc=Quaretix.ValleTra.DataExchange.DataConnectors;
using ConfigDesigner = Quaretix.ValleTra.DataConnectors.Configurations.Designer;
using System.Data;
using System.Data.SqlClient;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using System.ComponentModel.Design;
namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
  public partial class SettingForExport : UserControl ,
    IWizardPage
  {
    public static string Key { get { return "SettingForExport"; } }
    /// <summary>
    /// Reads language strings through InstanceInfo.Infrastructure, so the module's
    /// InitInfrastructure must run before this page is constructed; both all/changes pairs share
    /// strings 3715 and 3714.
    /// </summary>
    public SettingForExport()
    {
      InitializeComponent();

      cbSynchronizeBeforeExport.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3751);
      cbExportAccounts.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3712);
      cbExportOrders.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3713);
      cbExportOrders.Enabled = true;
      rbExportAccountsAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3715);
      rbExportAccountsChanges.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3714);

      rbExportOrdersAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3715);
      rbExportOrdersChanges.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(3714);
      cbWithExportedObj.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(4023);	  
    }

    /// <summary>
    /// A Wizard of another type makes this cast throw, and a null Wizard yields null, so the
    /// caller's next member access throws.
    /// </summary>
    private ExchangeWizard ExchangeWizard
    { get { return (ExchangeWizard)Wizard; } }

    #region ImportWizard Members

    public string HelpKeyword
    {
      get { return string.Empty; }
    }

    public string PageKey
    {
      get { return SettingForExport.Key; }
    }

    public string PageCaption
    {
      get { return InstanceInfo.Infrastructure.LanguageManager.GetString(3957); }
    }

    public string MainNextPageKey
    {
      get { return ViewRunning.Key; }
    }

    public string NextPageKey
    {
      get { return MainNextPageKey; }
    }

    private DefaultWizard _wizard;
    public DefaultWizard Wizard
    {
      get
      {
        return _wizard;
      }
      set
      {
        _wizard = value;
      }
    }

    /// <summary>
    /// Changed only by the cbWithExportedObj handler, so it follows that box's last change,
    /// including one caused when Shown loads the stored value.
    /// </summary>
    bool bRegenerateConfig;
    /// <summary>
    /// If neither export is checked, a localized dialog is shown and false keeps the user on the
    /// page. Settings are saved before any config generation, so they stay saved even when
    /// generation fails. A valid result returns true. An invalid one shows its text and returns
    /// false, and a null one returns false silently.
    /// </summary>
    public bool ValidAndSave()
    {
      if (cbExportAccounts.Checked || cbExportOrders.Checked)
      {
        this.ExchangeWizard.ConnectorManager.Settings.Save();
		if (bRegenerateConfig) {
		  ConfigDesigner.ValidResult vr = ((dc.DataConnectorManager)this.ExchangeWizard.ConnectorManager).GenerateConfig();
		  if (vr != null && vr.IsValid)
			return true;

		  if (vr != null)
			MessageBox.Show(vr.ToString());
		  return false;
		}
		return true;
      }
      else
      {
        StandardHTMLDialog.Show(
          InstanceInfo.Infrastructure.LanguageManager.GetString(0),
          InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.error_select_at_least_one_export_of_documents),
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
        return false;
      }
    }

    public void Shown()
    {
      // Setting Checked raises the CheckedChanged handlers, which write the same values back into
      // Settings. In each group box, checking one radio button unchecks its partner, so the
      // Settings pair ends up mirroring the buttons.
      this.cbSynchronizeBeforeExport.Checked = this.ExchangeWizard.ConnectorManager.Settings.SynchronizeBeforeExport;

      this.cbExportAccounts.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportAccounts;
      // Set directly because assigning Checked its current value raises no event, so the handler
      // would not update the group.
      this.grbExportAccounts.Enabled = cbExportAccounts.Checked;
      this.rbExportAccountsChanges.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportAccountsChanges;
      this.rbExportAccountsAll.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportAccountsAll;

      this.cbExportOrders.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportOrders;
	  this.grbExportOrders.Enabled = cbExportOrders.Checked;
      this.rbExportOrdersChanges.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportOrdersChanges;
      this.rbExportOrdersAll.Checked = this.ExchangeWizard.ConnectorManager.Settings.ExportOrdersAll;
	  
	  DateTime dtLastDateDelivery = this.ExchangeWizard.ConnectorManager.Settings.OrderDateTimeIgnoreTo;
	  // The fallback is the smallest SqlDateTime, so with no stored export time
	  // OrderDateTimeIgnoreTo wins the comparison below. A failed TryParse sets DateTime.MinValue,
	  // which is smaller still.
	  DateTime dtLastDateExp = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
      string sql = "SELECT strValue From [SVR_GARBAGE] WHERE strKEY='ES_EXPORT_ORDER'";
	  object lastExportValue = ((dc.DataConnectorManager)this.ExchangeWizard.ConnectorManager).Infrastructure.BusinessCore.DBEngineMod.ExecuteScalar(CommandType.Text, sql, (SqlParameter[])null);
	  if (lastExportValue != null) {
		// The stored text is parsed with en-US date conventions, whatever the user's culture, so
		// month comes before day.
		DateTime.TryParse(lastExportValue.ToString(), System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat, System.Globalization.DateTimeStyles.None, out dtLastDateExp);
	  }

	  // The since-last-transfer label shows the later of OrderDateTimeIgnoreTo and the stored
	  // export time. If OrderDateTimeIgnoreTo is a day after the last export, that date is shown.
	  if (dtLastDateDelivery > dtLastDateExp)
		lblLastChangeDate.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(4021) + " " + dtLastDateDelivery.ToShortDateString();
      else
        lblLastChangeDate.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(4021) + " " + dtLastDateExp.ToShortDateString();

      // This label always shows OrderDateTimeIgnoreTo alone, even when the export time is later.
      lblLastDate.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(4022) + " " + dtLastDateDelivery.ToShortDateString();
      this.cbWithExportedObj.Checked = this.ExchangeWizard.ConnectorManager.Settings.WithAlreadyExportedOrders;
	  cbExportOrders.Enabled = true;
	  // Forcing account export on also raises its handler, which stores ExportAccounts as true,
	  // and locks the box so ValidAndSave's at-least-one rule always passes. The group is enabled
	  // explicitly in case the box was already checked and no event fired.
	  if (this.ExchangeWizard.ConnectorManager.Settings.UnregisteredToAddressbook)
	  {
	    cbExportAccounts.Checked = true;
        cbExportAccounts.Enabled = false;
	    grbExportAccounts.Enabled = true;
      }
	  else
	  {
	    // Re-enables the box in case an earlier Shown locked it.
	    cbExportAccounts.Enabled = true;
	  }
    }

    public bool CanClose
    {
      get { return true; }
    }

    public void WizardClosing(object sender, FormClosingEventArgs e)
    {}
    #endregion

    /// <summary>
    /// Each handler below writes its control's state straight into the shared Settings object, not
    /// into a local copy.
    /// </summary>
    private void cbExportAccounts_CheckedChanged(object sender, EventArgs e)
    {
      grbExportAccounts.Enabled = cbExportAccounts.Checked;
      this.ExchangeWizard.ConnectorManager.Settings.ExportAccounts = cbExportAccounts.Checked;
    }

    private void cbExportProducts_CheckedChanged(object sender, EventArgs e)
    {
      grbExportOrders.Enabled = cbExportOrders.Checked;
      this.ExchangeWizard.ConnectorManager.Settings.ExportOrders = cbExportOrders.Checked;
    }

    private void cbSynchronizeBeforeExport_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.SynchronizeBeforeExport = cbSynchronizeBeforeExport.Checked;
    }

    private void rbExportAccountsChanges_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.ExportAccountsChanges = rbExportAccountsChanges.Checked;
    }

    private void rbExportAccountsAll_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.ExportAccountsAll = rbExportAccountsAll.Checked;
    }

    private void rbExportOrdersChanges_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.ExportOrdersChanges = rbExportOrdersChanges.Checked;
    }

    private void rbExportOrdersAll_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.ExportOrdersAll = rbExportOrdersAll.Checked;
    }

    /// <summary>
    /// Unchecking clears the flag again, so turning the option on and then off skips config
    /// regeneration in ValidAndSave.
    /// </summary>
    private void cbWithExportedObj_CheckedChanged(object sender, EventArgs e)
    {
      this.ExchangeWizard.ConnectorManager.Settings.WithAlreadyExportedOrders = cbWithExportedObj.Checked;
      bRegenerateConfig = cbWithExportedObj.Checked ;
    }
  }
}
