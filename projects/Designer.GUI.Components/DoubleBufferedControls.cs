/*
 * Two WinForms controls that turn on double buffering so painting happens off-screen first, which
 * reduces flicker. The list box also paints only in WM_PAINT, repaints on resize and can supply a
 * bitmap matching its client size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;            
        }
    }

    public class DoubleBufferedListBox : ListBox
    {
        public const Int32 WM_PAINT = 0x0f;
        // Print Message
        public const Int32 WM_PRINT = 0x0317;
        // Printclient Message
        public const Int32 WM_PRINTCLIENT = 0x0318;
        public const Int32 WM_ERASEBKGND = 0x14;

        private Bitmap bufferBmp = null;
        protected Bitmap GetBitmap(Graphics g)
        {
            // A new bitmap is made only when none exists or the client size changed, e.g. after
            // resizing from 200x100 to 200x120; otherwise the cached one is returned.
            if (bufferBmp == null || bufferBmp.Size != ClientRectangle.Size)
            {
                bufferBmp = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, g);
            }
            return bufferBmp;
        }

        public DoubleBufferedListBox()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
    }

}
