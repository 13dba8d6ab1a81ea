/*
 * Wizard form for converting records, built on DefaultWizard. Its Load handler sets the localized
 * caption, registers the info, convert and confirm pages in that order, and starts the wizard. The
 * DataConnectorConvertor passed to the constructor is exposed through ConnectorConvertor.
 * ConvertPageControl reads it from there to start the conversion and wait for its completion
 * event.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary;
using Quaretix.ValleTra.Designer.Modules.WizardModule;

namespace Quaretix.ValleTra.Designer.Modules.PohodaConnectorModule.DataConvertorWizard
{
/// <summary>
/// Pruvodce transformaci zaznamu
/// </summary>
public class DataConvertorForm : DefaultWizard
{
    /// <summary>
    /// Nullable, so no value means no wizard has been chosen.
    /// </summary>
    private WizardMode? _openWizard;
    /// <summary>
    /// vrati, jakeho pruvodce je treba spustit jako prvniho kdyz je konfigurace jiz dokoncena
    /// </summary>
    public WizardMode? OpenWizard
    {
        get { return _openWizard; }
        set { _openWizard = value; }
    }

    private Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorConvertor _connectorConvertor;
    public Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorConvertor ConnectorConvertor
    {
        get { return _connectorConvertor; }
    }

	/// <summary>
	/// Used alone, this leaves ConnectorConvertor null; ConvertPageControl then throws when it
	/// subscribes to the event, and shows that as a conversion error.
	/// </summary>
	public DataConvertorForm()
	{
		InitializeComponent();
    }

    /// <summary>
    /// Chains to this() so the designer setup and the Load subscription exist before the convertor
    /// is stored.
    /// </summary>
    public DataConvertorForm(Quaretix.ValleTra.DataExchange.DataConnectors.DataConnectorConvertor connectorConvertor)
        : this()
    {
        _connectorConvertor = connectorConvertor;
    }

	private void DataConvertorForm_Load(object sender, EventArgs e)
	{
        try
        {
            //nahrani titulku z resourcu
            Text = InstanceInfo.Infrastructure.LanguageManager.GetString(LanguageManager.KeyStrings.convertCaption);

            // The order of registration is the page order; StartWizard is called only after all
            // three pages are added.
            AddWizardPage(new InfoPageControl());
            AddWizardPage(new ConvertPageControl());
            AddWizardPage(new ConfirmPageControl());
            StartWizard();

        }
        catch (Exception ex)
        {
            // Any failure while building the pages is logged through ProtocolSender and not
            // rethrown, so the form stays open with whatever pages were added.
            Quaretix.ValleTra.Designer.Codebooks.ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);

        }
	}
#region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.pbHeadLineIco)).BeginInit();
            this.SuspendLayout();
            // 
            // pbHeadLineIco
            // 
            this.pbHeadLineIco.Image = global::PohodaConnectorModule.Properties.Resources.Convert32x32;
            // 
            // DataConvertorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(624, 444);
            this.Name = "DataConvertorForm";
            this.Load += new System.EventHandler(this.DataConvertorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbHeadLineIco)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
#endregion
}

}
