/*
 * Makes a DateTimePicker show BackColor: setting it repaints the control, and WndProc handles the
 * erase-background message by filling the client area itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// DateTimePicker, ktery opravdu kresli pozadi v barve BackColor (nativni prvek ji ignoruje).
	/// </summary>
	public class AVDateTimePicker : DateTimePicker
	{
		private const int WM_ERASEBKGND = 0x14;

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				Invalidate();
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_ERASEBKGND)
			{
				using (Graphics g = Graphics.FromHdc(m.WParam))
				using (SolidBrush brush = new SolidBrush(BackColor))
					g.FillRectangle(brush, ClientRectangle);
				// A nonzero result reports the background as erased, and the return skips the base
				// handler.
				m.Result = (System.IntPtr)1;
				return;
			}
			base.WndProc(ref m);
		}
	}
}
