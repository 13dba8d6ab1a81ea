using System;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties.TagValueEditControls;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule.TagProperties
{
    /// <summary>
    /// Edits the active profile's value of a tag property (an enum's members, the possible values,
    /// else free text read as the property's type) or chooses its default; and the property's user
    /// text in the active language, when it has one.
    /// </summary>
    public class TagValueEdit : Form
    {
        private const int DEFAULT_TEXT = 1158, TEXT_LABEL = 1242, INVALID_VALUE = 1243;

        private ValleTra.LayoutModule.TagProperties tagProperty;
        private ITagValueEditControl valueControl;
        private TextBox tbValue = new TextBox();
        private TextBox tbText = new TextBox();
        private bool isDefault;
        private UserText userText;

        public TagValueEdit(ValleTra.LayoutModule.TagProperties tagProperty)
        {
            this.tagProperty = tagProperty;
            Text = tagProperty.Description;
            Size = new Size(320, 200);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // An enum type wins over possible values; with neither, the value is typed as text.
            if (tagProperty.Type.IsEnum)
                valueControl = new TagValueEditControlEnumValues();
            else if (tagProperty.PossibleValues.Count > 0)
                valueControl = new TagValueEditControlStringValues();
            Control editor = tbValue;
            if (valueControl != null)
            {
                valueControl.TagProperty = tagProperty;
                valueControl.TagValue = tagProperty.Value;
                editor = (Control)valueControl;
            }
            else
            {
                tbValue.Text = System.Convert.ToString(tagProperty.Value);
                // Any typing clears the default flag, so SetDefault has to set the text before the
                // flag.
                tbValue.TextChanged += delegate { isDefault = false; };
            }
            editor.Name = "editor";
            editor.SetBounds(10, 10, 270, 24);
            Button btnDefault = new Button();
            btnDefault.Name = "btnDefault";
            btnDefault.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(DEFAULT_TEXT);
            btnDefault.SetBounds(10, 40, 270, 24);
            btnDefault.Click += delegate { SetDefault(); };
            Controls.AddRange(new Control[] { editor, btnDefault });
            if (!string.IsNullOrEmpty(tagProperty.TextID))
            {
                userText = new UserText(InstanceInfo.Infrastructure.BusinessCore, tagProperty.TextID);
                // An unsaved UserText is dropped: no text box is shown, and UserText stays null.
                if (userText.ObjectNotSaved)
                    userText = null;
                else
                {
                    Label label = new Label();
                    label.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(TEXT_LABEL);
                    label.SetBounds(10, 72, 270, 16);
                    tbText.Name = "tbText";
                    tbText.Text = userText.TextValue;
                    tbText.SetBounds(10, 88, 270, 24);
                    Controls.AddRange(new Control[] { label, tbText });
                }
            }
            Button ok = new Button();
            ok.Name = "btnOK";
            ok.Text = "OK";
            // OK carries no DialogResult. CheckValue sets it only when the value reads, so a bad
            // value keeps the form open.
            ok.Click += delegate { CheckValue(); };
            ok.SetBounds(120, 125, 75, 24);
            Button cancel = new Button();
            cancel.Text = "Storno";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(205, 125, 75, 24);
            Controls.AddRange(new Control[] { ok, cancel });
            // Enter clicks OK, so it goes through CheckValue too.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Closes with OK when the typed value reads as the property's type; else says so and stays open.
        /// </summary>
        private void CheckValue()
        {
            try
            {
                // Reading TagValue is the check, and the value itself is discarded. Exceptions
                // other than these two propagate.
                object value = TagValue;
                DialogResult = DialogResult.OK;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(CommonLocalization.WARNING_CAPTION),
                    InstanceInfo.Infrastructure.LanguageManager.GetString(INVALID_VALUE), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbValue.Focus();
            }
        }

        private void SetDefault()
        {
            if (valueControl != null)
                valueControl.SetDefault();
            else
            {
                // Convert.ToString turns a null default into an empty string.
                tbValue.Text = System.Convert.ToString(tagProperty.DefaultValue);
                // Must follow the Text assignment, whose TextChanged handler clears the flag.
                isDefault = true;
            }
        }

        public bool IsDefault
        {
            get { return valueControl != null ? valueControl.IsDefault : isDefault; }
        }

        public object TagValue
        {
            // Free text is parsed anew on every read, so callers can get the same exceptions
            // CheckValue catches.
            get { return valueControl != null ? valueControl.TagValue : tagProperty.GetOverTypedValue(tbValue.Text); }
        }

        /// <summary>
        /// The property's user text, or null.
        /// </summary>
        public UserText UserText
        {
            get { return userText; }
        }

        /// <summary>
        /// Saves the edited user text.
        /// </summary>
        public void UpdateTextData()
        {
            // Valid only when UserText is not null; otherwise this throws NullReferenceException.
            userText.TextValue = tbText.Text;
            userText.Save();
        }
    }
}
