/*
 * Edits the minimum and maximum limits of a numeric-interval property in the codebook editor. A
 * stored limit equal to NoDbNumeric means the property has no own value, and the "use default"
 * checkbox shows this state. ShowData loads the property into the controls with events disabled.
 * The checkbox handler, which also receives both edits' value-change events, writes the limits
 * back, marks the data changed and calls ShowData again to refresh.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;


using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesSettings
{
   public partial class NumericIntervalPropertySettings : UserControl, IProductPropertyInterface
   {
      /// <summary>
      /// Sentinel for a limit with no stored value. It is int.MinValue as a double, and both edits
      /// start with the same value.
      /// </summary>
      private const double NoDbNumeric = -2147483648D;

      /// <summary>
      /// Set only inside ShowData, so that value and checkbox changes made while loading are not
      /// treated as user edits.
      /// </summary>
      private bool disableEvents = false;

      public NumericIntervalPropertySettings()
      {
         InitializeComponent();
      }

      #region Properties

      private void UpdateGUI()
      {
         // Localizes the checkbox and both edit labels. Empty NullStrings make an empty edit show
         // nothing.
         cbUseDefault.Text = codebookEdit.Infrastructure.LanguageManager.GetString(DesignerLangID.UseDefault);
         leMinValue.LabelText = codebookEdit.Infrastructure.LanguageManager.GetString(834);
         leMaxValue.LabelText = codebookEdit.Infrastructure.LanguageManager.GetString(835);
         leMinValue.NullString = string.Empty;
         leMaxValue.NullString = string.Empty;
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
            return ValleTra.BusinessLayer.EnumPropertyType.NumericInterval;
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Nacte data (pouzite pro inicializaci)
      /// </summary>
      public void ShowData()
      {
         disableEvents = true;

         try
         {
            ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(810);
            if (codebookEdit.ActualObjectProperty != null)
            {
               // If either stored limit is the sentinel, the property counts as using defaults.
               // The edits are then disabled and filled from NumberTo and NumberFrom instead of
               // the DB_ values.
               if (codebookEdit.ActualObjectProperty.DB_NumberFrom == NoDbNumeric || codebookEdit.ActualObjectProperty.DB_NumberTo == NoDbNumeric)
               {
                  cbUseDefault.Checked = true;
                  leMaxValue.Enabled = leMinValue.Enabled = false;

                  leMaxValue.Value = codebookEdit.ActualObjectProperty.NumberTo;
                  leMinValue.Value = codebookEdit.ActualObjectProperty.NumberFrom;
               }
               else
               {
                  cbUseDefault.Checked = false;
                  leMaxValue.Enabled = leMinValue.Enabled = true;

                  leMaxValue.Value = codebookEdit.ActualObjectProperty.DB_NumberTo;
                  leMinValue.Value = codebookEdit.ActualObjectProperty.DB_NumberFrom;
               }
            }
         }
         finally
         {
            disableEvents = false;
         }
      }

      #endregion

      #region GUI functions

      private void cbUseDefault_CheckedChanged(object sender, EventArgs e)
      {
         if (!disableEvents)
         {
            // Checking the box sets both stored limits to the sentinel.
            if (cbUseDefault.Checked)
            {
               codebookEdit.ActualObjectProperty.DB_NumberTo = NoDbNumeric;
               codebookEdit.ActualObjectProperty.DB_NumberFrom = NoDbNumeric;
            }
            else
            {
               // When own limits are turned on, sentinel values become 0, and the maximum is
               // forced above the minimum. Example: min 5 and max 3 become max 6, and two
               // sentinels become min 0 and max 1.
               if (leMaxValue.Value == NoDbNumeric) leMaxValue.Value = 0;
               if (leMinValue.Value == NoDbNumeric) leMinValue.Value = 0;
               if (leMaxValue.Value <= leMinValue.Value) leMaxValue.Value = leMinValue.Value + 1;

               codebookEdit.ActualObjectProperty.DB_NumberTo = leMaxValue.Value;
               codebookEdit.ActualObjectProperty.DB_NumberFrom = leMinValue.Value;
            }

            // After saving, ShowData reloads the controls so the enabled state and values match
            // what was stored.
            codebookEdit.DataChanged();
            ShowData();
         }

      }

      private void leMinValue_TextChanged(object sender, EventArgs e)
      {
         try
         {
            // TextChanged from either edit marks the data changed. The null check skips text
            // changes that happen before CodebookEdit is assigned.
            if (codebookEdit != null)
            {
               codebookEdit.DataChanged();
            }
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception);
         }
      }

      #endregion
   }
}
