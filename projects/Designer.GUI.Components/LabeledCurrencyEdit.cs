using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for LabeledCurrencyEdit.
	/// </summary>
	public class LabeledCurrencyEdit : CurrencyEdit
	{
		/// <summary>
		/// The Label associated with this TextBox
		/// </summary>
		private Label label;

		private string labelText;
		private Font labelFont;
		private int labelSpacing	= 3;
		private LabelPosition labelPosition = LabelPosition.Above;

		/// <summary>
		/// Construct a LabeledCurrencyEdit
		/// </summary>
		public LabeledCurrencyEdit()
		{
			// Save "default" information
			labelText = this.GetType().Name;
			// Copied in regular style so the caption does not inherit a bold or italic box font.
			labelFont = new Font(this.Font, FontStyle.Regular);

			// Create Label
			label = new Label();
			// Any caption text change, including the designer size suffix, triggers repositioning.
			label.TextChanged	+= new EventHandler(label_TextChanged);
			label.BackColor		= Color.Transparent;
			label.AutoSize		= true;				
            label.Text          = this.labelText;
			label.Font			= this.labelFont;

			// My OnParentChanged override doesn't get called when the TextBox is created
			// so this call gets it called.
			UpdateLabelPosition();
		}

		/// <summary>
		/// The font used to display the label text of the TextBox
		/// </summary>
		public Font LabelFont
		{
			get
			{
				return labelFont;
			}
			set
			{
				labelFont = value;
				label.Font = labelFont;
			}
		}

		///<summary>
		///Called when the text of the label changes so we know to reposition the TextBox and
		///the label.
		///</summary>
		private void label_TextChanged(object sender, EventArgs e)
		{
			UpdateLabelPosition();
		}

		///<summary>
		///Called when the Enabled property has changed for the TextBox
		///</summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			label.Enabled = this.Enabled;
		}

		///<summary>
		///Called when the parent control of the TextBox has changed
		///</summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// The label is a sibling on the same parent, not a child of the box, so it moves with
			// the parent and must be re-parented here.
			label.Parent = base.Parent;

			UpdateLabelPosition();
		}

		///<summary>
		///Called when the TextBox has been resized
		///</summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateLabelPosition();
		}

		///<summary>
		///Called when the TextBox has been moved
		///</summary>
		protected override void OnMove(EventArgs e)
		{
			base.OnMove (e);
			UpdateLabelPosition();
		}

		///<summary>
		///Called when the location of the TextBox has changed
		///</summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			UpdateLabelPosition();
		}

		///<summary>
		///The label for the textbox
		///</summary>
		public Label Label
		{
			get
			{
				return label;
			}
		}

		///<summary>
		///THe number of pixels to put between the label and the TextBox
		///</summary>
		public int LabelSpacing
		{
			get
			{
				return labelSpacing;
			}
			set
			{
				// If the value has changed...
				if( labelSpacing != value)
				{
					// Save the new spacing
					labelSpacing = value;

					// Update the position of hte label
					UpdateLabelPosition();
				}
			}
		}

		///<summary>
		///The position of the label in relation to the TextBox
		///</summary>
		public LabelPosition LabelPosition
		{
			get
			{
				return labelPosition;
			}
			set
			{
				// If the value has changed...
				if( labelPosition != value )
				{
					// Save the position
					labelPosition = value;

					// Update the position of the label
					UpdateLabelPosition();
				}
			}
		}

		///<summary>
		///The text of the label
		///</summary>
		public string LabelText
		{
			get
			{
				return labelText;
			}
			set
			{
				// If the value is actually changing...
				if( labelText.CompareTo(value) != 0 )
				{
					// Set the string
					labelText	= value;
					label.Text	= labelText;

					// If we're in designer mode and the label is above or below the textbox
					// we want to append the size so the user can see the label
					if( this.DesignMode && (labelPosition == LabelPosition.Above || labelPosition == LabelPosition.Under) )
					{
						// The suffix shows the size from before the new text was laid out and is
						// only appended when the text changes.
						label.Text += string.Format(" ({0} x {1})", label.Size.Width, label.Size.Height);
					}

					// Update the label position
					UpdateLabelPosition();
				}
			}
		}

		///<summary>
		///Causes the position of the label to be updated
		///</summary>
		private void UpdateLabelPosition()
		{
			switch( labelPosition )
			{
				case LabelPosition.Above:
					label.Left = this.Left;
					using(Graphics g = this.CreateGraphics())
					{
						  // Measured text height, not label.Height, so the caption sits just above
						  // the box by labelSpacing pixels.
						  label.Top = (int)(this.Top - g.MeasureString(labelText, label.Font).Height - labelSpacing);
					}
					break;
					
				case LabelPosition.Left:
					// Left placement forces spacing to at least 8 and overwrites the field, so a
					// smaller LabelSpacing is lost after the first layout.
					if( labelSpacing <= 3 ) 
						labelSpacing = 8;

					using(Graphics g = this.CreateGraphics())
					{
						label.Left = Convert.ToInt32(this.Left - label.PreferredWidth - labelSpacing);
                        // Vertically centres the caption on the box, plus one pixel.
                        label.Top = ((int)((this.Top + ((this.Height - g.MeasureString(labelText, label.Font).Height) / 2f)))+1);
					}
					break;

				case LabelPosition.Right:
					label.Left = this.Left + this.Width + labelSpacing;
					label.Top = this.Top + (this.Height - label.Height) / 2 - 1;
					break;

				case LabelPosition.Under:
					label.Left = this.Left;
					label.Top = this.Top + this.Height + labelSpacing;
					break;
			}

			// In designer mode the label is always shown, otherwise it follows
			// the visibility of the TextBox
			label.Visible = this.DesignMode || this.Visible;

			// This is needed to that labels are placed underneath their parent controls correctly
			// (when you set a Location directly, zorder stays the same, sometimes causing labels to be underneath)
			label.SendToBack();
		}

		///<summary>
		///Overridden so that if TextBox changes visibility, so does the label
		///</summary>
		protected override void OnVisibleChanged(EventArgs e)				  
		{
			base.OnVisibleChanged(e);

			// Dont do this in design mode because when the control is not visible, the Visible property
			// of label is silently set to false causing the designer generated code to not include setting
			// the Visible property of pnlLabeled control - a bug
			if( !this.DesignMode )
			{
				label.Visible = this.Visible;
				label.SendToBack();
			}
		}
	}

	// LabelPosition is built from Enums.cs.
#if false
	///<summary>
	///The position of the label in relation to the TextBox
	///</summary>
	public enum LabelPosition
	{
		///<summary>
		///The label is above the TextBox
		///</summary>
		Above,

		///<summary>
		///The label is to the left of the TextBox
		///</summary>
		Left,

		///<summary>
		///The label is to the right of the TextBox
		///</summary>
		Right,

		///<summary>
		///The label is under it's parent TextBox
		///</summary>
		Under
	}
#endif
}
