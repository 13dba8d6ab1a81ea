/*
 * Implements the wizard's opening page, where the user chooses between creating a new data
 * warehouse and connecting to an existing one. The choice decides the next page index and, for
 * connecting, leaves a Connect flag in the wizard's InternalParameters.
 */
using System;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using System.Collections.Generic;
using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.WizardPages
{
    public partial class WizardPage00 : UserControl, IWizardPage
    {
        private DesignerInfrastructure infrastructure;
        private Wizard wizard;

        public WizardPage00()
        {
            InitializeComponent();
        }

        private void rbServerExists_CheckedChanged(object sender, EventArgs e)
        {

        }

        #region IWizardPage Members

        public void PageShow(bool firstShow)
        {
            try
            {
                // The designer checks rbAddWarehouse, but on first show the new-warehouse option
                // is selected instead; later shows keep the user's choice.
                if (firstShow) this.rbNewWarehouse.Checked = true;

                this.wizard.UpdateWizardButtons(true, false, true);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        public void UpdateGUI()
        {
            try
            {
                this.lblTitle.Text = this.infrastructure.LanguageManager.GetString(1662);
                this.lblWelcomeInfo.Text = this.infrastructure.LanguageManager.GetString(1663);
                this.lblDataStoreDescription.Text = this.infrastructure.LanguageManager.GetString(3780);
                this.rbNewWarehouse.Text = this.infrastructure.LanguageManager.GetString(2274);
                this.rbAddWarehouse.Text = this.infrastructure.LanguageManager.GetString(2275);
            }
            catch (Exception ex)
            {
                ProtocolSender.Instance.LogException(ex, infrastructure);
            }
        }

        public int GetNextPageIndex(bool nextBottonPressed)
        {
            // The Connect key is removed first, so repeated calls never meet an existing key on
            // Add, and a new-warehouse choice leaves no stale flag behind.
            if (this.wizard.InternalParameters.ContainsKey("Connect")) this.wizard.InternalParameters.Remove("Connect");
            // Creating a new warehouse leads to page 2. Connecting to an existing one sets Connect
            // to true and leads to page 9.
            if (this.rbNewWarehouse.Checked == true)
            {
                return 2;
            }
            else
            {
                this.wizard.InternalParameters.Add("Connect", true);
                return 9;
            }
        }

        public DesignerInfrastructure Infrastructure
        {
            get { return this.infrastructure; }
            set { this.infrastructure = value; }
        }

        public Wizard Wizard
        {
            get { return this.wizard; }
            set { this.wizard = value; }
        }

        #endregion
    }
}
