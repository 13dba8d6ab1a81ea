/*
 * Edits the default date of the current selectable property in the codebook editor. Set
 * CodebookEdit first, because its setter localizes the label and ShowData reads from the editor.
 * ShowData then loads the property into the picker, and user changes write straight back to the
 * property.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
   public partial class DateSelectablePropertySettings : UserControl, IProductSelectablePropertyInterface
   {
      public DateSelectablePropertySettings()
      {
         InitializeComponent();
      }

      #region Properties

      private void UpdateGUI()
      {
         // Localizes the value label through the editor's LanguageManager, using string ID 865.
         lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(865);
      }

      public ProductsCodebookEdit CodebookEdit
      {
         get
         {
            return codebookEdit;
         }
         set
         {
            codebookEdit = value;
            UpdateGUI();
         }
      }

      public ValleTra.BusinessLayer.EnumPropertyType PropertyType
      {
         get
         {
            return ValleTra.BusinessLayer.EnumPropertyType.Date;
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Nacte data (pouzite pro inicializaci)
      /// </summary>
      private bool showing;

      /// <summary>
      /// The showing flag is raised while the picker is filled, so dtpDate_ValueChanged ignores the
      /// value set here and does not write it back as a user edit.
      /// </summary>
      public void ShowData()
      {
         showing = true;
         ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(806);
         if (codebookEdit.ActualObjectSelectableProperty != null)
         {
            dtpDate.Enabled = lblValue.Enabled = true;
            // DateTime.MinValue means no default date. The picker cannot hold values below its
            // MinimumDateTime, so it shows that minimum instead.
            if (codebookEdit.ActualObjectSelectableProperty.DefaultDate != DateTime.MinValue)
               dtpDate.Value = codebookEdit.ActualObjectSelectableProperty.DefaultDate;
            else
               dtpDate.Value = DateTimePicker.MinimumDateTime;
         }
         else
            dtpDate.Enabled = lblValue.Enabled = false;
         showing = false;
      }

      #endregion

      /// <summary>
      /// Writes the picked date straight into the property and marks the codebook dirty.
      /// </summary>
      private void dtpDate_ValueChanged(object sender, EventArgs e)
      {
         // Relies on ActualObjectSelectableProperty being non-null. ShowData disables the picker
         // when it is null.
         if (showing) return;
         codebookEdit.ActualObjectSelectableProperty.DB_DefaultDate = dtpDate.Value;
         codebookEdit.DataChanged();
      }
   }
}
