/*
 * Edits the default text of a text-value selectable property in the language currently selected in
 * the codebook editor. ShowData shows the selectable property's own default text when it has a
 * refinement, and otherwise the underlying property's default text. An edit is stored when the box
 * loses focus: the handler finds or creates the entry for the language, updates it only if the
 * text differs, reports DataChanged and redraws.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;

using WinFormsGui = Quaretix.ValleTra.Designer.GUI;

namespace Quaretix.ValleTra.Designer.Modules.PropertiesForSelectionSettings
{
	public partial class TextValueSelectablePropertySettings : UserControl , IProductSelectablePropertyInterface
	{
		#region Private properties

		private ProductsCodebookEdit codebookEdit;

		#endregion

		#region Public properties

		public ProductsCodebookEdit CodebookEdit
		{
			get { return codebookEdit; }
			set 
			{
				codebookEdit = value;
				UpdateGUI();
			}
		}

		public EnumPropertyType PropertyType
		{
			get { return EnumPropertyType.TextValue; }
		}
		#endregion

		public TextValueSelectablePropertySettings()
		{
			InitializeComponent();
		}

		private void UpdateGUI()
		{
			lblValue.Text = codebookEdit.Infrastructure.LanguageManager.GetString(837);
		}

		#region IProductPropertyInterface Members

		/// <summary>
		/// Show data
		/// </summary>
		public void ShowData()
		{
			ulPropertyName.Text = codebookEdit.Infrastructure.LanguageManager.GetString(811);

			if (codebookEdit.ActualObjectSelectableProperty != null)
			{
				tbValue.Enabled = lblValue.Enabled = true;
				// Without a refinement, the box falls back to the text defined on the property
				// itself.
				if (codebookEdit.ActualObjectSelectableProperty.DefaultProductPropertyTextValueRefinement == null)
				{
					bool found = false;
					// The loop does not stop at a match, so the last entry for the selected
					// language wins. When there is no match, or no default text value, the box is
					// cleared.
					if (codebookEdit.ActualObjectSelectableProperty.Property.DefaultPropertyTextValue != null)
						for (int i = 0; i <= codebookEdit.ActualObjectSelectableProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count - 1; i++)
							if (codebookEdit.ActualObjectSelectableProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Language.IDLanguage == codebookEdit.GetSelectedLanguageID())
							{
								found = true;
								tbValue.Text = codebookEdit.ActualObjectSelectableProperty.Property.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Value;
							}
					if (!found)
						tbValue.Text = string.Empty;
				}
				else
				{
					bool found = false;
					// The same lookup, run against the selectable property's own default text
					// value.
					for (int i = 0; i <= codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count - 1; i++)
						if (codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Language.IDLanguage == codebookEdit.GetSelectedLanguageID())
						{
							found = true;
							tbValue.Text = codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].Value;
						}
					if (!found)
						tbValue.Text = string.Empty;
				}
			}
			else
				tbValue.Enabled = lblValue.Enabled = false;
		}

		#endregion

		/// <summary>
		/// Trims the text and writes it to the entry for the selected language, creating whatever
		/// is missing. With no default text value, it adds a new refinement holding a language
		/// entry.
		/// </summary>
		private void tbValue_Leave(object sender, EventArgs e)
		{
			try
			{
				tbValue.Text = tbValue.Text.Trim();
				PropertyTextValueLangAttrs valuel = null;
				if (codebookEdit != null && codebookEdit.ActualObjectSelectableProperty != null)
				{
					if (codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue == null)
					{
						ProductPropertyTextValueRefinement r = codebookEdit.ActualObjectSelectableProperty.AddNewDefaultTextValue();
						valuel = r.PropertyTextValue.AddNewLangTextValue(codebookEdit.Infrastructure.BusinessCore.GetLanguage(codebookEdit.GetSelectedLanguageID()));
					}
					else
					{
						for (int i = 0; i <= codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss.Count - 1; i++)
							if (codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i].IDLanguage == codebookEdit.GetSelectedLanguageID())
							{
								valuel = codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.PropertyTextValueLangAttrss[i];
								break;
							}
					}
					// The text value exists but has no entry for this language yet, so one is
					// added.
					if (valuel == null) valuel = codebookEdit.ActualObjectSelectableProperty.DefaultPropertyTextValue.AddNewLangTextValue(codebookEdit.Infrastructure.BusinessCore.GetLanguage(codebookEdit.GetSelectedLanguageID()));
					if (valuel != null)
					{
						// Writing only on a real change stops DataChanged and the redraw from
						// running when focus leaves text that was not edited.
						if (valuel.Value != tbValue.Text)
						{
							valuel.Value = tbValue.Text;
							codebookEdit.DataChanged();
							ShowData();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception raised while saving is logged instead of propagating out of the
				// event handler.
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		/// <summary>
		/// Runs on every text change, including the ones ShowData makes, and only flags the data as
		/// changed. The text itself reaches the model in tbValue_Leave.
		/// </summary>
		private void tbValue_TextChanged(object sender, EventArgs e)
		{
			codebookEdit.DataChanged();
		}
	}
}
