/*
 * Edits the default value of a boolean product property. A checkbox chooses between inheriting the
 * default and storing an explicit value, and two radio buttons pick that value. CodebookEdit must
 * be set first: its setter localises the texts, and ShowData and the handlers all read through
 * codebookEdit. ShowData copies DB_DefaultBool into the controls while the showing flag is raised,
 * so the programmatic changes are not written back. Changes made by the user write DB_DefaultBool
 * and call DataChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;


namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
    public partial class BooleanPropertySettings : UserControl, IProductPropertyInterface
    {
        #region Fields

        private ProductsCodebookEdit codebookEdit;
        /// <summary>
        /// True only while ShowData runs. Both change handlers return at once while it is set.
        /// </summary>
        private bool showing;

        #endregion

        #region Methods

        /// <summary>
        /// Inicializace komponenty.
        /// </summary>
        public BooleanPropertySettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Obnova textu pro komponentu.
        /// </summary>
        private void UpdateGUI()
        {
            // Needs a non-null codebookEdit with its Infrastructure set, which is why this runs
            // from the CodebookEdit setter.
            this.lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.Value);
            this.cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
            this.rbOn.Text = codebookEdit.Infrastructure.LanguageManager.GetString(829);
            this.rbOff.Text = codebookEdit.Infrastructure.LanguageManager.GetString(830);

        }

        /// <summary>
        /// Zobrazuje data.
        /// </summary>
        public void ShowData()
        {
            showing = true;
            ulPropertyName.Text = this.codebookEdit.Infrastructure.LanguageManager.GetString(808);
            if (this.codebookEdit.ActualObjectProperty != null)
            {
                // A null DB_DefaultBool means the default is used. The checkbox is ticked, the
                // radios are disabled, and they still show the effective DefaultBool value.
                if (this.codebookEdit.ActualObjectProperty.DB_DefaultBool == null)
                {
                    this.cbUseDefault.Checked = true;
                    this.rbOn.Enabled = this.rbOff.Enabled = this.lblValue.Enabled = false;
                    if (this.codebookEdit.ActualObjectProperty.DefaultBool)
                        this.rbOn.Checked = true;
                    else
                        this.rbOff.Checked = true;
                }
                else
                {
                    this.cbUseDefault.Checked = false;
                    this.rbOn.Enabled = this.rbOff.Enabled = this.lblValue.Enabled = true;
                    if ((bool)this.codebookEdit.ActualObjectProperty.DB_DefaultBool)
                        this.rbOn.Checked = true;
                    else
                        this.rbOff.Checked = true;
                }
            }
            showing = false;
        }

        /// <summary>
        /// Obsluha pozadavku na pouziti vychoziho priabliku.
        /// </summary>
        private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (showing) return;
            // Ticking stores null so the default applies. Unticking makes the currently shown
            // radio value explicit. ShowData then brings the enabled states back in line.
            if (cbUseDefault.Checked)
                this.codebookEdit.ActualObjectProperty.DB_DefaultBool = null;
            else
                this.codebookEdit.ActualObjectProperty.DB_DefaultBool = rbOn.Checked;
            this.codebookEdit.DataChanged();
            ShowData();
        }

        /// <summary>
        /// Pri zmene ulozi data.
        /// </summary>
        private void RadioCheckedChanged(object sender, EventArgs e)
        {
            if (showing) return;
            // Switching the radios raises CheckedChanged on both buttons. Both calls write
            // rbOn.Checked, so the stored value is the same and DataChanged simply runs twice.
            this.codebookEdit.ActualObjectProperty.DB_DefaultBool = rbOn.Checked;
            this.codebookEdit.DataChanged();
        }

        #endregion

        #region Propoerties

        /// <summary>
        ///Kodebook pro metadata.
        /// </summary>
        public ProductsCodebookEdit CodebookEdit
        {
            get
            {
                return codebookEdit;
            }
            set
            {
                codebookEdit = value;
                this.UpdateGUI();
            }
        }

        /// <summary>
        /// Fixed to etpBoolean. This is how the control identifies itself as the editor for boolean
        /// properties.
        /// </summary>
        public BusinessLayer.EnumPropertyType PropertyType
        {
            get
            {
                return BusinessLayer.EnumPropertyType.etpBoolean;
            }
        }

        #endregion

    }
}
