using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// TextBox s popiskem, ktery lezi vedle nej na stejnem rodici (jako LabeledCurrencyEdit).
	/// </summary>
	public class AVLabeledEdit : TextBox
	{
		/// <summary>
		/// The label is a sibling on the box's parent rather than a child, so it can sit outside
		/// the box. It follows Parent, Location, Size, Enabled and Visible.
		/// </summary>
		private Label label;
		private string labelText;
		private Font labelFont;
		private int labelSpacing = 3;
		private LabelPosition labelPosition = LabelPosition.Above;

		public AVLabeledEdit()
		{
			labelText = this.GetType().Name;
			labelFont = new Font(this.Font, FontStyle.Regular);

			label = new Label();
			label.BackColor = Color.Transparent;
			label.AutoSize = true;
			label.Text = labelText;
			label.Font = labelFont;
			// With AutoSize, new text changes the label's size, and the Left and Above placements
			// depend on that size.
			label.TextChanged += delegate { UpdateLabelPosition(); };
			UpdateLabelPosition();
		}

		/// <summary>
		/// Nastavi sirku comboboxu v toolbaru podle nejsirsi polozky.
		/// </summary>
		public static void SetWidthOfComboBox(ToolStripComboBox comboBox)
		{
			int width = 0;
			foreach (object item in comboBox.Items)
				width = Math.Max(width, TextRenderer.MeasureText(comboBox.ComboBox.GetItemText(item), comboBox.Font).Width);
			// The drop-down is widened by the scroll bar width, and the box gets 8 pixels more.
			// With no items, only those margins remain.
			comboBox.DropDownWidth = width + SystemInformation.VerticalScrollBarWidth;
			comboBox.Size = new Size(width + SystemInformation.VerticalScrollBarWidth + 8, comboBox.Size.Height);
		}

		public Label Label
		{
			get { return label; }
		}

		public Font LabelFont
		{
			get { return labelFont; }
			set
			{
				labelFont = value;
				label.Font = labelFont;
				UpdateLabelPosition();
			}
		}

		public string LabelText
		{
			get { return labelText; }
			set
			{
				labelText = value;
				label.Text = labelText;
			}
		}

		public int LabelSpacing
		{
			get { return labelSpacing; }
			set
			{
				labelSpacing = value;
				UpdateLabelPosition();
			}
		}

		public LabelPosition LabelPosition
		{
			get { return labelPosition; }
			set
			{
				labelPosition = value;
				UpdateLabelPosition();
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The label moves with the box. When the box is removed, the label leaves the old
			// parent too.
			label.Parent = base.Parent;
			UpdateLabelPosition();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			UpdateLabelPosition();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateLabelPosition();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			label.Enabled = this.Enabled;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.DesignMode)
				label.Visible = this.Visible;
		}

		/// <summary>
		/// Umisti popisek podle LabelPosition (Top je Above, macLeft je Left).
		/// </summary>
		private void UpdateLabelPosition()
		{
			Size size = label.PreferredSize;
			switch (labelPosition)
			{
				case LabelPosition.Above:
					label.Location = new Point(this.Left, this.Top - size.Height - labelSpacing);
					break;
				case LabelPosition.Left:
					// The label is centred vertically using integer division: a box height of 20
					// and a label height of 13 give an offset of 3.
					label.Location = new Point(this.Left - size.Width - labelSpacing, this.Top + (this.Height - size.Height) / 2);
					break;
				case LabelPosition.Right:
					label.Location = new Point(this.Right + labelSpacing, this.Top + (this.Height - size.Height) / 2);
					break;
				case LabelPosition.Under:
					label.Location = new Point(this.Left, this.Bottom + labelSpacing);
					break;
			}
			// In the designer, the label stays visible even when the box is hidden.
			label.Visible = this.DesignMode || this.Visible;
		}
	}
}
