using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for AVLabeledDatetimepicker.
	/// </summary>
	public class AVLabeledDateTimePicker : NullableDateTimePicker
	{
		#region Private declarations
		/// <summary>
		/// The label is a separate sibling control with the same parent as the picker, and it is
		/// placed again whenever the picker moves or resizes.
		/// </summary>
		Label label;
		string labelText;
		Font labelFont;
		int labelSpacing=3;
		LabelPosition labelPosition=LabelPosition.Above;
		#endregion
		#region Constructors
		public AVLabeledDateTimePicker() : base() {
			labelText=this.GetType().Name;
			labelFont=new Font(this.Font, FontStyle.Regular);

			label=new Label();
			label.TextChanged +=new EventHandler(label_TextChanged);
			label.BackColor=Color.Transparent;

			label.AutoSize=true;
			label.Text=labelText;
			label.Font=labelFont;

			UpdateLabelPosition();
		}
		#endregion
		#region Public Properties
		public Font LabelFont {
			get { return labelFont; }
			set {
				labelFont=value;
				label.Font=labelFont;
			}
		}
		#endregion
		#region Additional Events
		private void label_TextChanged(object sender, EventArgs e) {
			// Když se změní text v labelu
			UpdateLabelPosition();
		}
		protected override void OnEnabledChanged(EventArgs e) {
			base.OnEnabledChanged (e);
			// Label přebírá stav Enabled controlu
			label.Enabled=this.Enabled;
		}
		/// <summary>
		/// The label can only be shown once it shares the picker's parent, because its position is
		/// computed in the parent's coordinates.
		/// </summary>
		protected override void OnParentChanged(EventArgs e) {
			base.OnParentChanged(e);
			// Nastavíme labelu stejného parenta jako má control sám
			label.Parent=this.Parent;	
			UpdateLabelPosition();
		}
		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged (e);
			// Pokud se změní velikost

			UpdateLabelPosition();		

		}
		protected override void OnLocationChanged(EventArgs e) {
			base.OnLocationChanged (e);
			// Když se změní pozice

			UpdateLabelPosition();
		}
		#endregion
		#region Public Properties
		public Label Label {
			get { return label; }
		}
		public int LabelSpacing {
			get { return labelSpacing; }
			set {
				if (labelSpacing!=value) {
					labelSpacing=value;
					// Pokud se od předchozí hodnoty liší, aktualizujeme pozici labelu
					UpdateLabelPosition();
				}
			}
		}
		public LabelPosition LabelPosition {
			get { return labelPosition; }
			set {
				if (labelPosition!=value) {
					labelPosition=value;
					// Pokud se od předchozí hodnoty liší, aktualizujeme pozici labelu
					UpdateLabelPosition();
				}
			}
		}
		public string LabelText {
			get { return labelText; }
			set {
				// The old text is never null because the constructor sets it, but a null value
				// here throws.
				if (labelText.CompareTo(value)!=0) {
					labelText=value;
					label.Text=labelText;

					// V designmodu přidáme k textu rozměry labelu.
					if (this.DesignMode && 
						(labelPosition==LabelPosition.Above || labelPosition==LabelPosition.Under))
						label.Text+=string.Format(" ({0} x {1})", label.Size.Width, label.Size.Height);

					UpdateLabelPosition();
				}
			}
		}
		#endregion

		/// <summary>
		/// Aktualizuje pozici labelu
		/// </summary>
		private void UpdateLabelPosition() {
			switch (labelPosition) {
				case LabelPosition.Above:
					label.Left=this.Left;
					// Pokud je pozice labelu v Above pozici, musíme top přepočítat,
					// abychom věděli, kde je label umístěn. A jedná se pokaždé o jinou hodnotu,
					// jelikož může být i víceřádkový, nebo se může pozměnit samotný font v labelu

					using (Graphics g = this.CreateGraphics()){
					    // The label's height is measured rather than read, so it stays correct for
					    // multi-line text or a new font.
					    label.Top=(int)(this.Top-g.MeasureString(labelText, label.Font).Height-labelSpacing);
				  }
					break;
				case LabelPosition.Left:
					// Když je pozice labelu vlevo, left se rovná left controlu minus
					// šířka textu a labelSpacing. Label je svisle vycentrován vůči controlu.
					using (Graphics g = this.CreateGraphics()){
						// GDI measuring is used for the width so the label's right edge ends
						// exactly labelSpacing pixels before the picker.
						label.Left=this.Left-GraphicUtils.GetTextExtentPoint(labelText, g, labelFont).Width-labelSpacing;
						label.Top=(int)(this.Top+(this.Height-g.MeasureString(labelText, label.Font).Height)/2f)+1;
					}
					break;

				case LabelPosition.Right:
					// Když je pozice labelu vpravo, vypočítaný left se rovná pozici left controlu
					// plus jeho šířka plus labelSpacing. Label je svisle vycentrován vůči controlu.
					label.Left=this.Left+this.Width+labelSpacing;
					// Here the label's own AutoSize height is used; the -1 and the +1 in the Left
					// case are small visual offsets.
					label.Top=this.Top+((this.Height-label.Height)/2-1); 
					break;
				case LabelPosition.Under:
					// Když je pozice labelu dole, vypočítaný left se rovná pozici left controlu,
					// Horní pozice je pak rovna Top controlu plus jeho výška plus labelSpacing.
					label.Left=this.Left;
					label.Top=this.Top+this.Height+labelSpacing;
					break;
			}
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged (e);
			if (!this.DesignMode) {
				// Pokud má být control visible, toto nastavení je
				// ponecháno i pro label.
				label.Visible=this.Visible;
				// The label is sent behind other controls so it never covers the picker or nearby
				// controls.
				label.SendToBack();
			}
		}
	}
}
