/*
 * Owner-draws a checked list so that chosen item indices get a horizontal gradient background and
 * a distinct font style. OnDrawItem paints the check box. It then either hands the text area to
 * subscribers of CustomDrawItem or draws the formatted item text itself. The highlight list and
 * colours are read on every repaint, and the colour setters call Invalidate so a change shows at
 * once. In design mode the base drawing is used unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Zvýrazní vybrané položky v seznamu
	/// </summary>
	public class AVCheckedListBox : CheckedListBox
	{
		/// <summary>
		/// Handlers get event args whose bounds are already shifted 17 px right, past the check
		/// box, so they only draw the text area.
		/// </summary>
		public delegate void OnCustomDrawItem(object sender, DrawItemEventArgs e);
		OnCustomDrawItem customDrawItem;
		public event OnCustomDrawItem CustomDrawItem
		{
			add { customDrawItem += value; }
			remove { customDrawItem -= value; }
		}

		#region Fields

		private Color hightlightStartColor = Color.FromArgb(70, 255, 0, 0);
		private Color hightlightEndColor = Color.FromArgb(10, 255, 0, 0);
		/// <summary>
		/// Holds indices into Items, not item objects. An index that is out of range is simply
		/// never matched while drawing.
		/// </summary>
		private List<int> highlightedItems = new List<int>();
		private FontStyle _HightlightFontStyle = FontStyle.Bold;
		#endregion

		#region Constructor
		public AVCheckedListBox()
		{
			this.DoubleBuffered = true;
		}
		#endregion

		#region Props

		/// <summary>
		/// Returns the live list, so indices added or removed here show only at the next repaint,
		/// because nothing calls Invalidate for such edits.
		/// </summary>
		public List<int> HighlightedItems
		{
			get
			{
				return highlightedItems;
			}
		}

		public int HighlightedItem
		{
			get
			{
				// An empty list reads as -1. Otherwise the first highlighted index is returned,
				// even when several are set.
				if (highlightedItems.Count == 0)
					return -1;
				else
					return highlightedItems[0];
			}
			set
			{
				// Replaces any multi-item highlight with this single index and repaints.
				highlightedItems.Clear();
				highlightedItems.Add(value);
				this.Invalidate();
			}
		}

		public FontStyle HightlightFontStyle
		{
			get
			{
				return _HightlightFontStyle;
			}
			set
			{
				// Not followed by Invalidate, so a new style appears only after the next repaint.
				_HightlightFontStyle = value;
			}
		}

		public Color HightlightStartColor
		{
			get
			{
				return hightlightStartColor;
			}
			set
			{
				// Repaints only when the colour really changes.
				if (hightlightStartColor != value)
				{
					hightlightStartColor = value;
					this.Invalidate();
				}
			}
		}

		public Color HightlightEndColor
		{
			get
			{
				return hightlightEndColor;
			}
			set
			{
				if (hightlightEndColor != value)
				{
					hightlightEndColor = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region OnDrawItem
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (!this.DesignMode)
			{
				if (e.Index == -1)
				{
					return;
				}

				e.DrawBackground();

				// 
				// draw the check box.
				//
				int cbDim = 13;
				// Centres the 13 px box vertically; for a 17 px item, (17 - 13) / 2 = 2.
				int y = ((e.Bounds.Height - cbDim) / 2);

				ButtonState myButtonState = GetItemChecked(e.Index) ? ButtonState.Checked : ButtonState.Normal;
				// The box is flat unless ThreeDCheckBoxes is on. The x + 1 leaves a one-pixel
				// margin.
				ControlPaint.DrawCheckBox(e.Graphics, e.Bounds.X + 1, (e.Bounds.Y + y), cbDim, cbDim, ThreeDCheckBoxes ?	myButtonState : myButtonState | ButtonState.Flat);

				//
				// draw the string
				//
				FontStyle fontStyle = FontStyle.Regular;
				if (highlightedItems.IndexOf(e.Index) > -1)
				{
					// Selected rows keep the system selection background. The gradient, at angle 0
					// so it runs left to right, is painted only on unselected highlighted rows,
					// while the font style applies in both cases.
					if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
						using (LinearGradientBrush lb = new LinearGradientBrush(e.Bounds,
						hightlightStartColor, hightlightEndColor, 0f))
						{
							e.Graphics.FillRectangle(lb, e.Bounds);
						}
					fontStyle = _HightlightFontStyle;
				}

				// Pokud je delegát vyplněn, pak dělej jeho.
				if (this.customDrawItem != null)
				{
					Rectangle bounds = e.Bounds;
					bounds.X = bounds.X + 17;
					// This branch draws no focus rectangle, so handlers draw one themselves if
					// they want it.
					this.customDrawItem(this, new DrawItemEventArgs(e.Graphics, e.Font, bounds, e.Index, e.State, e.ForeColor, e.BackColor));
				}
				else
				{

					using (StringFormat sf = new StringFormat())
					{
						sf.Trimming = StringTrimming.None;
						sf.FormatFlags = StringFormatFlags.NoWrap;
						using (SolidBrush solidBrush = new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : this.ForeColor))
						{
							using (Font font = new Font(this.Font, fontStyle))
							{
								Rectangle rc = e.Bounds;
								rc.X += 17;
								// Passes the text through OnFormat so Format event handlers can
								// replace the displayed string before it is drawn.
								var ctlE = new ListControlConvertEventArgs(this, typeof(string), this.Items[e.Index]);
								ctlE.Value = this.Items[e.Index].ToString();
								this.OnFormat(ctlE);
								e.Graphics.DrawString(ctlE.Value.ToString(), font, solidBrush, rc, sf);
							}
						}
					}

					e.DrawFocusRectangle();
				}
			}
			else
				base.OnDrawItem(e);
		}
		#endregion
	}
}
