/*
 * Shows a modal input dialog with a caption, panel text and a prefilled edit box, then reports
 * whether the user confirmed it and what text was entered. The form is created, filled, shown and
 * disposed within one call.
 */
using System;
using System.Text;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Constants = Quaretix.ValleTra.Designer.Modules.Constants;

namespace Quaretix.ValleTra.Designer.GUI.Dialogs
{
    /// <summary>
    /// Zobrazi otazku do vstupniho dialogu
    /// </summary>
    public static class InputQuery
    {
        public static bool Show(String WindowCaption, String ThickPanelCaption, String ThinPanelCaption, 
            String LabeledEditCaption, String LabeledEditValue, DesignerInfrastructure infrastructure, out String result)
        {
            // An out parameter must be set on every path, so a cancelled dialog hands the caller
            // an empty string.
            result = String.Empty;
            Boolean returnvalue = false;

            using(InputQueryForm query = new InputQueryForm())
            {
                query.Text = WindowCaption;
                query.ThinPanel.Text = ThinPanelCaption;
                query.LabeledEdit.Text = LabeledEditValue;
                query.LabeledEdit.LabelText = LabeledEditCaption;

                // With null infrastructure, the buttons keep whatever text the form gives them
                // itself.
                if (infrastructure != null)
                {
                    query.ButtonOK.Text = infrastructure.LanguageManager.GetString(Constants.FormInputQueryButtonOK);
                    query.ButtonCancel.Text = infrastructure.LanguageManager.GetString(Constants.FormInputQueryButtonCancel);
                }

                if (query.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {                    
                    returnvalue = true;
                    // The text is read here, before the using block disposes the form.
                    result = query.LabeledEdit.Text;
                }
                else { returnvalue = false; }

            }

            return returnvalue;
        }
    }
}
