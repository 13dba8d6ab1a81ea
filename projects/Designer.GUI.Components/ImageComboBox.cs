using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// ComboBox, ktery kresli pred kazdou polozkou obrazek; obrazek (a pripadne barvy) si vyzada
	/// udalostmi NeedBitmap a NeedColor.
	/// </summary>
	public class ImageComboBox : ComboBox
	{
		public delegate void OnNeedBitmap(object sender, int index, object listItem, ref Image image);
		public delegate void OnNeedColor(object sender, DrawItemEventArgs e, int index, object listItem, ref Brush foreColorBrush, ref Brush backColorBrush);

		public event OnNeedBitmap NeedBitmap;
		public event OnNeedColor NeedColor;

		public ImageComboBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// The index is out of range when there is no item to draw, such as -1 for an empty
		/// selection. Then only the default background is drawn.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				e.DrawBackground();
				base.OnDrawItem(e);
				return;
			}

			object item = Items[e.Index];
			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			Brush foreBrush = new SolidBrush(selected ? SystemColors.HighlightText : e.ForeColor);
			Brush backBrush = new SolidBrush(selected ? SystemColors.Highlight : e.BackColor);
			// NeedColor is asked only for unselected items, so the highlight colours always win.
			// Whatever brushes the handler leaves in the ref parameters are disposed below, so it
			// must not hand back shared brushes.
			if (NeedColor != null && !selected)
				NeedColor(this, e, e.Index, item, ref foreBrush, ref backBrush);

			Image image = null;
			if (NeedBitmap != null)
				NeedBitmap(this, e.Index, item, ref image);

			e.Graphics.FillRectangle(backBrush, e.Bounds);
			int x = e.Bounds.X + 2;
			if (image != null)
			{
				// The image is a square of the row height minus 2, placed 1 px down. For example,
				// a 16 px row gives a 14x14 image, and the text starts at X + 2 + 14 + 3 = X + 19.
				int size = e.Bounds.Height - 2;
				e.Graphics.DrawImage(image, new Rectangle(x, e.Bounds.Y + 1, size, size));
				x += size + 3;
			}
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.FormatFlags = StringFormatFlags.NoWrap;
				e.Graphics.DrawString(GetItemText(item), e.Font, foreBrush, new RectangleF(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), format);
			}
			e.DrawFocusRectangle();
			foreBrush.Dispose();
			backBrush.Dispose();
			base.OnDrawItem(e);
		}
	}
}
