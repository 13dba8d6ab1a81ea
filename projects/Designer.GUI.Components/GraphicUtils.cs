/*
 * Static GDI and GDI+ drawing helpers. GetTextExtentPoint measures text with native GDI calls on a
 * Graphics device context. DrawRoundRectangle draws a rounded outline built by GetRoundedRect,
 * which uses a plain rectangle when the radius is zero or less and hands off to GetCapsule when
 * the radius is too large.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Summary description for GraphicUtils.
	/// </summary>
	public class GraphicUtils
	{
		[DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32")]
		static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, out Size lpSize);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);
		
		/// <summary>
		/// Vrací velikost textu na grafickém kontextu
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="graphics">Grafický kontext</param>
		/// <param name="font">Font</param>
		public static Size GetTextExtentPoint(string text, Graphics graphics, Font font)
		{

			
			Size retVal = Size.Empty;
			// The HDC stays borrowed until the outer finally releases it, so the Graphics object
			// should not be drawn on in between.
			IntPtr hDC = graphics.GetHdc();
			try {		
				IntPtr hFont = font.ToHfont();
				IntPtr hOldFont = SelectObject(hDC, hFont);	
				try {
					GetTextExtentPoint32(hDC, text, text.Length, out retVal);
				} finally {
					// The previous font is selected back in before DeleteObject, so the created
					// HFONT is no longer selected into the context when it is freed.
					SelectObject(hDC, hOldFont);
					DeleteObject(hFont);
				}
			} finally {
				graphics.ReleaseHdc(hDC);
			}
			return retVal;
		}

		public static void DrawRoundRectangle(Graphics g, Pen pen, Brush br, float x, float y, float width, float height, float radius) {
			RectangleF rect = new RectangleF(x, y, width, height);
			// The path is filled first and then outlined, so the pen stroke lies on top of the
			// fill edge; the using block disposes the path afterwards.
			using (GraphicsPath gp = GetRoundedRect(rect, radius)) {
				g.FillPath(br, gp);
				g.DrawPath(pen, gp);
			}
			
		}

		private static GraphicsPath GetRoundedRect(RectangleF baseRect, float radius) {
			
			if (radius <= 0.0f) {
				GraphicsPath gp = new GraphicsPath();
				gp.AddRectangle(baseRect);
				gp.CloseFigure();
				return gp;
			}
                
			// A radius of at least half the shorter side leaves no room for four separate corners.
			// For example, a 100 x 40 rectangle with radius 20 becomes a capsule.
			if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0) 
				return GetCapsule(baseRect);

			float diameter = radius * 2.0F;
			SizeF sizeF = new SizeF(diameter, diameter);
			RectangleF arc = new RectangleF(baseRect.Location, sizeF);
			GraphicsPath path = new GraphicsPath();

			// top left arc  
			path.AddArc(arc, 180, 90);

			// top right arc  
			arc.X = baseRect.Right - diameter;
			// Each corner arc uses a square of side 2*radius, moved to the next corner clockwise,
			// and AddArc joins consecutive arcs with straight edges.
			path.AddArc(arc, 270, 90);

			// bottom right arc  
			arc.Y = baseRect.Bottom - diameter;
			path.AddArc(arc, 0, 90);

			// bottom left arc 
			arc.X = baseRect.Left;
			path.AddArc(arc, 90, 90);

			path.CloseFigure();
			return path;
		}

		private static GraphicsPath GetCapsule(RectangleF baseRect) {
			float diameter;
			RectangleF arc;
			GraphicsPath path = new GraphicsPath();
			try {
				if (baseRect.Width > baseRect.Height) {
					// return horizontal capsule  
					diameter = baseRect.Height;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 90, 180);
					arc.X = baseRect.Right - diameter;
					path.AddArc(arc, 270, 180);
				} else if (baseRect.Width < baseRect.Height) {
					// return vertical capsule  
					diameter = baseRect.Width;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 180, 180);
					arc.Y = baseRect.Bottom - diameter;
					path.AddArc(arc, 0, 180);
				} else {
					// return circle  
					path.AddEllipse(baseRect);
				}
			} catch {
				// Any exception while adding arcs falls back to an ellipse over the same
				// rectangle, and the finally block closes whichever figure was built.
				path.AddEllipse(baseRect);
			} finally {
				path.CloseFigure();
			}
			return path;
		}
	}
}
