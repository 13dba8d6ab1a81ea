/*
 * Drop-down list of the installed font families that support Regular style. Each row has a
 * coloured marker, the family name in the control font in a first column, and a sample of the name
 * in its own font. InsertFontList fills the items, measures the column widths and creates
 * itemsFlag; it has to run before drawing or setting SelectedItem, because both index that array.
 * Index 0 is an empty entry shown as nothingString. Names set through SelectedItem that are not in
 * the list are appended, flagged, and drawn without a sample.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	public class FontComboBox : ComboBox
	{
		/// <summary>
		/// Width of the name column: the widest family name in the control font, capped at
		/// firstColMaxWidth once the list is built.
		/// </summary>
		int firstColWidth;
		int firstColMaxWidth = 160;
		/// <summary>
		/// Runs parallel to Items. True marks names added through the SelectedItem setter rather
		/// than found among the installed families.
		/// </summary>
		bool[] itemsFlag;

		string nothingString = "(Není vybráno)";

		public FontComboBox()
		{
			this.DoubleBuffered = true;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownHeight = 300;
		}

		public void InsertFontList()
		{
			// Keeps the designer from enumerating and measuring fonts.
			if (this.DesignMode)
				return;

			this.BeginUpdate();
			try
			{
				this.Items.Clear();
				// Placeholder at index 0, drawn as nothingString.
				this.Items.Add(string.Empty);

				// Measuring text needs a Graphics bound to this control's window.
				using (Graphics graph = Graphics.FromHwnd(this.Handle))
				{
					int ww = 0;
					foreach (FontFamily family in FontFamily.Families)
					{
						if (family.IsStyleAvailable(FontStyle.Regular))
						{
							int w1 = (int)graph.MeasureString(family.Name, this.Font).Width;
							if (w1 > this.firstColWidth)
								firstColWidth = w1;

							using (Font f = new Font(family, this.Font.Size))
							{
								int w2 = (int)graph.MeasureString(family.Name, f).Width;
								if (w2 > ww)
									ww = w2;
							}

							this.Items.Add(family.Name);
						}
					}
					itemsFlag = new bool[this.Items.Count];
					// The drop-down gets the uncapped name width plus the widest sample. For
					// example, names up to 200 px and samples up to 250 px give a 450 px
					// drop-down, and the name column is then cut to 160 px.
					this.DropDownWidth = firstColWidth + ww;
					this.firstColWidth = Math.Min(firstColMaxWidth, this.firstColWidth);
				}
				// Starts with the placeholder selected.
				this.SelectedIndex = 0;
			}
			finally
			{
				this.EndUpdate();
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index == -1) return;

			// The edit portion of the closed box shows one ellipsis-trimmed line. While the
			// placeholder is selected, that line reads nothingString.
			if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
			{
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					sf.Trimming = StringTrimming.EllipsisCharacter;
					sf.FormatFlags = StringFormatFlags.NoWrap;

					e.Graphics.DrawString(this.SelectedIndex == 0 ? nothingString : this.Items[e.Index].ToString(), this.Font,
											(e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
											e.Bounds, sf);
				}
			}
			else
			{
				Rectangle rKosoctverec = new Rectangle(e.Bounds.X, e.Bounds.Y, firstColWidth, e.Bounds.Height);
				Rectangle rText = new Rectangle(e.Bounds.X + firstColWidth, e.Bounds.Y, e.Bounds.Width - firstColWidth, e.Bounds.Height);
				// Name text starts 16 px in, past the 16x16 marker image drawn at the item's
				// top-left corner.
				Rectangle rBoldText = new Rectangle(e.Bounds.X + 16, e.Bounds.Y, firstColWidth - 16, e.Bounds.Height);

				if (e.Index == 0) // (Není vybráno)
				{
					using (Font f4 = new Font(this.Font, FontStyle.Bold))
					{
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Near;
							sf.LineAlignment = StringAlignment.Center;
							sf.Trimming = StringTrimming.EllipsisCharacter;
							sf.FormatFlags = StringFormatFlags.NoWrap;


							if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
							{
								using (LinearGradientBrush lb = new LinearGradientBrush(rKosoctverec,
									Color.FromArgb(255, 220, 220), SystemColors.ControlLightLight, 0f))
								{
									e.Graphics.FillRectangle(lb, rKosoctverec);
								}
							}

							e.Graphics.DrawString(this.nothingString, f4,
													(e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
													rBoldText, sf);

							e.Graphics.DrawImage(Properties.Resources.red_cube, e.Bounds.X, e.Bounds.Y, 16, 16);
						}
					}
					// Returns before DrawFocusRectangle, so the placeholder row never shows a
					// focus frame.
					return;
				}

				if (!itemsFlag[e.Index])
				{
					// Builds the sample font from the family name stored in the item.
					using (Font f2 = new Font(this.Items[e.Index].ToString(), this.Font.Size))
					{
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Near;
							sf.LineAlignment = StringAlignment.Center;
							sf.Trimming = StringTrimming.EllipsisCharacter;
							sf.FormatFlags = StringFormatFlags.NoWrap;

							if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
							{
								using (LinearGradientBrush lb = new LinearGradientBrush(rKosoctverec,
									ControlPaint.LightLight(SystemColors.ControlLight), SystemColors.ControlLightLight, 0f))
								{
									e.Graphics.FillRectangle(lb, rKosoctverec);
								}
							}

							// Draws the name in the control font in the first column, then the
							// same name in its own font to the right of that column.
							e.Graphics.DrawString(this.Items[e.Index].ToString(), this.Font,
													(e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
													rBoldText, sf);

							e.Graphics.DrawString(this.Items[e.Index].ToString(), f2,
													(e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
													rText, sf);

							e.Graphics.DrawImage(Properties.Resources.yellow_cube, e.Bounds.X, e.Bounds.Y, 16, 16);
						}
					}
				}
				else // can't
				{
					// Flagged names get only the name column, in the regular control font, with
					// the red marker.
					using (Font f3 = new Font(this.Font, FontStyle.Regular))
					{
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Near;
							sf.LineAlignment = StringAlignment.Center;
							sf.Trimming = StringTrimming.EllipsisCharacter;
							sf.FormatFlags = StringFormatFlags.NoWrap;

							if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
							{
								using (LinearGradientBrush lb = new LinearGradientBrush(rKosoctverec,
									Color.FromArgb(255, 255, 220), SystemColors.ControlLightLight, 0f))
								{
									e.Graphics.FillRectangle(lb, rKosoctverec);
								}
							}

							e.Graphics.DrawString(this.Items[e.Index].ToString(), f3,
													(e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
													rBoldText, sf);
							e.Graphics.DrawImage(Properties.Resources.red_cube, e.Bounds.X, e.Bounds.Y, 16, 16);
						}
					}
				}
			}
			e.DrawFocusRectangle();
			return;
		}

		/// <summary>
		/// Declared without override, so it hides ComboBox.SelectedItem. Only code that sees the
		/// variable as FontComboBox reaches this version.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				if (this.SelectedIndex >= 0)
					return this.Items[this.SelectedIndex];
				else
					return null;
			}
			set
			{
				// Case-insensitive search from index 1, so the placeholder is never matched. For
				// example, setting "arial" selects an existing "Arial" item.
				for (int i = 1; i <= this.Items.Count - 1; i++)
					if (string.Compare(this.Items[i].ToString(), value.ToString(), true) == 0)
					{
						this.SelectedIndex = i;
						return;
					}
				this.Items.Add(value);
				// Grows itemsFlag to the new item count, copies the old flags and marks the
				// appended entry true.
				bool[] fl = new bool[this.Items.Count];
				for (int i = 0; i <= itemsFlag.Length - 1; i++)
					fl[i] = itemsFlag[i];
				fl[this.Items.Count - 1] = true;
				itemsFlag = fl;
				this.SelectedIndex = this.Items.Count - 1;
				return;
			}
		}

		public string NothingString
		{
			set
			{
				this.nothingString = value;
				this.Invalidate();
			}
			get
			{
				return nothingString;
			}
		}
	
	}
}
