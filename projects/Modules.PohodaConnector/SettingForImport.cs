/*
 * Wizard page that lets the user pick what to import: accounts, orders and products, each with an
 * all or changes choice, plus product mirroring, images and sending to the server after import.
 * Shown copies the saved values from ExchangeWizard.ConnectorManager.Settings into the controls.
 * Each CheckedChanged handler writes its control's state straight back into those Settings, so
 * they always match the screen. ValidAndSave persists them only when at least one of the three
 * import checkboxes is checked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule
{
/// <summary>
/// Uzivatelske nastaveni importu
/// </summary>
public partial class SettingForImport : UserControl, IWizardPage
{
    private DefaultWizard _wizard;

    /// <summary>
    /// None of the designer's CheckedChanged handlers run here: the designer assigns the initial
    /// Checked values before it attaches the handlers, and this constructor only sets texts.
    /// </summary>
    public SettingForImport()
    {
        InitializeComponent();

        //nacteni textu
        this.cbAfterImportSendToServer.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.afterImportSendToServer);
        // The All and Changes buttons of all three groups share the importAll and importChanges
        // strings.
        this.cbImportAccounts.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importAccounts);
        this.cbImportOrders.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importOrders);
        this.cbImportProducts.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importProducts);
        this.rbImportAccountAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importAll);
        this.rbImportAccountsChanges.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importChanges);
        this.rbImportOrdersAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importAll);
        this.rbImportOrdersChanges.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importChanges);
        this.rbImportProductsAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importAll);
        this.rbImportProductsChanges.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importChanges);
        this.rbImportProductsMirror.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.likeMirror);
        this.cbImportImages.Text=InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.importImages);
    }


    /// <summary>
    /// Casts Wizard on each access, so Wizard must be set to an ExchangeWizard before Shown or any
    /// handler runs; a null Wizard makes the following ConnectorManager access throw, and another
    /// wizard type throws InvalidCastException.
    /// </summary>
    private ExchangeWizard ExchangeWizard
    {
        get
        {
            return (ExchangeWizard)Wizard;
        }
    }


	#region IWizardPage Members
	public string HelpKeyword
	{
		get { return string.Empty; }
	}

	public static string Key
	{
		get
		{
			return "SettingForImport";
		}
	}

	public string PageKey
	{
		get
		{
			return Key;
		}
	}

	public string PageCaption
	{
		get
		{
			return InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.caption);
		}
	}

    public string MainNextPageKey
    {
        get
        {
            // Always leads to the ViewRunning page, whatever was selected here.
            return ViewRunning.Key;
        }
    }

	public string NextPageKey
	{
		get
		{
			return MainNextPageKey;
		}
	}

	public Quaretix.ValleTra.Designer.Modules.WizardModule.DefaultWizard Wizard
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
	/// The check looks only at the three main checkboxes; the radio buttons, images and
	/// send-to-server options do not count as a selection.
	/// </summary>
	public bool ValidAndSave()
	{
        if ((cbImportAccounts.Checked)||(cbImportOrders.Checked)||(cbImportProducts.Checked))
        {
            //ulozi zmeny
            this.ExchangeWizard.ConnectorManager.Settings.Save();
            return true;
        }
        else
        {
            Quaretix.ValleTra.Designer.GUI.Dialogs.StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.error), InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.error_select_at_least_one_export_of_documents),
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Returns false without saving after the dialog is closed.
            return false;
        }        
	}

	/// <summary>
	/// Setting Checked raises CheckedChanged when the value changes, so loading here also runs the
	/// handlers below; they write the same values back into Settings and update the group boxes'
	/// Enabled state.
	/// </summary>
	public void Shown()
	{
        //nacteni ulozeneho nastaveni
        this.cbImportAccounts.Checked = ExchangeWizard.ConnectorManager.Settings.ImportAccounts;
        // The group box follows its checkbox, so the All/Changes choice can only be edited while
        // that import is on.
        this.grbImportAccounts.Enabled = cbImportAccounts.Checked;
        // Radio buttons in one group box uncheck each other, so the last one set to true wins; if
        // both ImportAccountsChanges and ImportAccountsAll are true, All ends up checked and the
        // handler sets ImportAccountsChanges to false.
        this.rbImportAccountsChanges.Checked = ExchangeWizard.ConnectorManager.Settings.ImportAccountsChanges;
        this.rbImportAccountAll.Checked = ExchangeWizard.ConnectorManager.Settings.ImportAccountsAll;

        this.cbImportOrders.Checked = ExchangeWizard.ConnectorManager.Settings.ImportOrders;
        this.grbImportOrders.Enabled = cbImportOrders.Checked;
        this.rbImportOrdersChanges.Checked = ExchangeWizard.ConnectorManager.Settings.ImportOrdersChanges;
        this.rbImportOrdersAll.Checked = ExchangeWizard.ConnectorManager.Settings.ImportOrdersAll;

        this.cbImportProducts.Checked = ExchangeWizard.ConnectorManager.Settings.ImportProducts;
        this.grbImportProducts.Enabled = cbImportProducts.Checked;
        // The same last-true-wins order applies to Changes, All and Mirror; for example, with
        // ImportProductsAll and ImportProductsMirror both true, Mirror stays checked and All is
        // reset to false in Settings.
        this.rbImportProductsChanges.Checked = ExchangeWizard.ConnectorManager.Settings.ImportProductsChanges;
        this.rbImportProductsAll.Checked = ExchangeWizard.ConnectorManager.Settings.ImportProductsAll;
        this.rbImportProductsMirror.Checked = ExchangeWizard.ConnectorManager.Settings.ImportProductsMirror;
        this.cbImportImages.Checked = ExchangeWizard.ConnectorManager.Settings.ImportImages;

        // Set apart from the groups, so it can be on even when no import is selected.
        this.cbAfterImportSendToServer.Checked = ExchangeWizard.ConnectorManager.Settings.AfterImportSendToServer;
	}

    public bool CanClose
    {
        get
        {
            return true;
        }
    }


    /// <summary>
    /// Empty, so this page never stops the wizard from closing.
    /// </summary>
    public void WizardClosing(object sender, FormClosingEventArgs e)
    {
    }

	#endregion

    #region Buttons And Filters

    private void cbImportAccounts_CheckedChanged(object sender, EventArgs e)
    {
        this.grbImportAccounts.Enabled = cbImportAccounts.Checked;
        // Only this flag is written; the group's radio choice stays in Settings while the group is
        // disabled.
        this.ExchangeWizard.ConnectorManager.Settings.ImportAccounts = cbImportAccounts.Checked;
    }

    private void cbImportOrders_CheckedChanged(object sender, EventArgs e)
    {
        this.grbImportOrders.Enabled = cbImportOrders.Checked;
        this.ExchangeWizard.ConnectorManager.Settings.ImportOrders = cbImportOrders.Checked;
    }

    private void cbImportProducts_CheckedChanged(object sender, EventArgs e)
    {
        this.grbImportProducts.Enabled = cbImportProducts.Checked;
        this.ExchangeWizard.ConnectorManager.Settings.ImportProducts = cbImportProducts.Checked;
        // Warns when the price list mapping is empty, but the checkbox stays checked, so products
        // can still be selected and saved.
        if (cbImportProducts.Checked)
        {
            if (this.ExchangeWizard.ConnectorManager.Setuper.PricelistMapping.Count==0)
                System.Windows.Forms.MessageBox.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.not_map_price_list), this.PageCaption, MessageBoxButtons.OK);
        }
    }

    private void cbImportImages_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportImages = cbImportImages.Checked;
    }

    /// <summary>
    /// Checking Mirror unchecks All in the same group, so this handler and the All handler both run
    /// and Settings get Mirror true and All false.
    /// </summary>
    private void rbImportProductsMirror_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportProductsMirror = rbImportProductsMirror.Checked;
    }

    private void rbImportProductsAll_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportProductsAll = rbImportProductsAll.Checked;
    }

    private void rbImportProductsChanges_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportProductsChanges = rbImportProductsChanges.Checked;
    }

    private void rbImportOrdersAll_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportOrdersAll = rbImportOrdersAll.Checked;
    }

    private void rbImportOrdersChanges_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportOrdersChanges = rbImportOrdersChanges.Checked;
    }
    
    private void rbImportAccountAll_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportAccountsAll = rbImportAccountAll.Checked;
    }

    private void rbImportAccountsChanges_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.ImportAccountsChanges = rbImportAccountsChanges.Checked;
    }

    /// <summary>
    /// Written at once like the others, and saved only when ValidAndSave succeeds.
    /// </summary>
    private void cbAfterImportSendToServer_CheckedChanged(object sender, EventArgs e)
    {
        this.ExchangeWizard.ConnectorManager.Settings.AfterImportSendToServer = cbAfterImportSendToServer.Checked;
    }
    #endregion
}

}
