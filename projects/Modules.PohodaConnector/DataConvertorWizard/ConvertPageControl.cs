/*
 * Runs the data conversion as the middle wizard step. When shown, it locks navigation, subscribes
 * to the completion event of the convertor held by the owning DataConvertorForm, and starts the
 * conversion. On completion the progress bar is filled, then the wizard either moves to the
 * confirm page or the error is shown; an exception thrown while starting is shown the same way.
 * The exchangeActive and _canClose flags are read by WizardClosing and CanClose to hold the form
 * open while the Convert call runs.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule.DataConvertorWizard
{
/// <summary>
/// Stranka 
/// </summary>
public partial class ConvertPageControl :  UserControl, IWizardPage
{
	private DefaultWizard _wizard;
    /// <summary>
    /// True only between the start of Shown and its finally block; while it is true, WizardClosing
    /// cancels every attempt to close the form.
    /// </summary>
    private bool exchangeActive = false;
    private bool _canClose = true;

	public ConvertPageControl()
	{
		InitializeComponent();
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
			return "ConvertPageControl";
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
			return InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.lConvert);
		}
	}

	/// <summary>
	/// Names ConfirmPageControl.Key, so after this page the wizard goes to the confirm page
	/// DataConvertorForm registers third.
	/// </summary>
	public string MainNextPageKey
	{
		get
		{
			return ConfirmPageControl.Key;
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


    public bool CanClose
    {
        get
        {
            return _canClose;
        }
    }

	public bool ValidAndSave()
	{
		return true;
	}

	public void Shown()
	{
        lblHeader.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.lConvert);
        // Both directions are disabled so the user cannot leave mid-conversion; the page moves
        // forward only through MoveToNextStep in the completion handler.
        Wizard.DisableMoveToBackStep();
        Wizard.DisableMoveToNextStep();
        _canClose = false;
        exchangeActive = true;
        try
        {
            // The cast requires this page to be hosted by DataConvertorForm; any other
            // DefaultWizard throws InvalidCastException, which the catch below shows as an error.
            DataConvertorForm wz = (DataConvertorForm)Wizard;
			Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorConvertor cc = wz.ConnectorConvertor;
            cc.ConvertCompleted +=
                new EventHandler<Quaretix.ValleTra.DataExchange.DataConnectors.ExecuteCompletedEventArgs>((sender, e) =>
                {
                    progressBar1.Value = progressBar1.Maximum;
                    if (e.IsSuccess)
                        Wizard.MoveToNextStep();
                    else
                        ShowException(e.Exception);
                });
            wz.ConnectorConvertor.Convert();
        }
        catch (Exception e)
        {
            ShowException(e);
        }
        finally
        {
            // Runs once Convert returns or throws, so closing is allowed again from that point.
            exchangeActive = false;
            _canClose = true;
        }
        
	}

    private void ShowException(Exception ex)
    {
        // Replaces the header with the failure text, puts the full exception text into rtbInfo and
        // colours the progress bar red.
        lblHeader.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.sConvertFailed);
        rtbInfo.Text = ex.ToString();
        progressBar1.BackColor = System.Drawing.Color.Red;
    }

    public void WizardClosing(object sender, FormClosingEventArgs e)
    {
        if (exchangeActive)
            e.Cancel = true;
    }

	#endregion
}

}
