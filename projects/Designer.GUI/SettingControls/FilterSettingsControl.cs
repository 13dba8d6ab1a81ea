using System;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.SettingControls
{
    /// <summary>
    /// The settings of the filter's root block: the filter's name and a button that clears its levels.
    /// </summary>
    public class FilterSettingsControl : UserControl
    {
        private TextBox edtName = new TextBox();

        public event EventHandler OnFilterNameChanged;
        public event EventHandler OnClearFilter;

        /// <summary>
        /// Infrastructure must not be null, because both captions are read from its LanguageManager
        /// here.
        /// </summary>
        public FilterSettingsControl(DesignerInfrastructure infrastructure)
        {
            Size = new Size(592, 45);
            Label lblName = new Label();
            lblName.AutoSize = true;
            lblName.Location = new Point(5, 3);
            lblName.Text = infrastructure.LanguageManager.GetString(1758);
            // The name box is anchored to both sides and the button to the right, so the box takes
            // any extra width. 98 + 363 = 461 leaves 4 px before the button at 465.
            edtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            edtName.Location = new Point(98, 0);
            edtName.Width = 363;
            // The event is re-raised with this control as sender. Setting FilterName from code
            // raises OnFilterNameChanged as well.
            edtName.TextChanged += delegate(object sender, EventArgs e) { if (OnFilterNameChanged != null) OnFilterNameChanged(this, e); };
            Button btnClear = new Button();
            btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClear.Location = new Point(465, 0);
            btnClear.Size = new Size(125, 21);
            btnClear.Text = infrastructure.LanguageManager.GetString(1761);
            btnClear.Click += delegate(object sender, EventArgs e) { if (OnClearFilter != null) OnClearFilter(this, e); };
            Controls.AddRange(new Control[] { lblName, edtName, btnClear });
            BackColor = Color.Transparent;
        }

        public string FilterName
        {
            get { return edtName.Text; }
            set { edtName.Text = value; }
        }
    }
}
