/*
 * Draws a small menu button whose caption is a character rendered in the Webdings font set in the
 * constructor, with a default caption of "6". Mouse enter and leave toggle isHover and request a
 * repaint. OnPaint then draws either the hover look or only the caption. The hover look is a
 * vertical gradient with a raised frame of light top-left and dark bottom-right lines, plus text
 * in the hover color. The plain caption is drawn in textColor when enabled and in the system
 * InactiveCaption color when disabled. Every color property invalidates on change, so a new value
 * shows on the next paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// UserControl zobrazujici tlacitko v menu. 
    /// Nastaveni fontu na Webdings pro zobrazeni ikony.
    /// </summary>
    public class MenuButton : UserControl
    {
        /// <summary>
        /// Default caption, rendered in the Webdings font assigned in the constructor.
        /// </summary>
        private string buttonText = "6";
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave; it alone decides which branch OnPaint
        /// takes.
        /// </summary>
        private bool isHover = false;
        private Color lightFrameColor = Color.Gray;
        private Color darkFrameColor = Color.Gray;
        /// <summary>
        /// Named system colors, so the defaults follow the current Windows color scheme.
        /// </summary>
        private Color textColor = Color.FromName("WindowText");
        private Color textHoverColor = Color.FromName("WindowText");
        private Color hoverGradientStartColor = Color.FromName("ControlLightLight");
        private Color hoverGradientEndColor = Color.FromName("ControlLight");

        public MenuButton()
        {
            // Any later Font assignment replaces Webdings and changes how the caption characters
            // are rendered.
            this.Font = new 
                System.Drawing.Font("Webdings", 10.0f);
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Text tlacitka
        /// </summary>
        public override string Text
        {
            // Backed by buttonText; base.Text is not assigned, and OnPaint draws only buttonText.
            get
            {
                return buttonText;
            }
            set
            {
                if (buttonText != value)
                {
                    buttonText = value;
                    this.Invalidate();
                }
            }

        }
        /// <summary>
        /// Pocatecni barva barevneho prechodu pri prejeti nad tlacitkem.
        /// </summary>
        public Color HoverGradientStartColor
        {
            get
            {
                return hoverGradientStartColor;
            }
            set
            {
                if (hoverGradientStartColor != value)
                {
                    hoverGradientStartColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Koncova barva barevneho prechodu pri prejeti nad tlacitkem.
        /// </summary>
        public Color HoverGradientEndColor
        {
            get
            {
                return hoverGradientEndColor;
            }
            set
            {
                if (hoverGradientEndColor != value)
                {
                    hoverGradientEndColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva svetle caranky prejeti nad tlacitkem.
        /// </summary>
        public Color LightFrameColor
        {
            get
            {
                return lightFrameColor;
            }
            set
            {
                if (lightFrameColor != value)
                {
                    lightFrameColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva tmave caranky prejeti nad tlacitkem.
        /// </summary>
        public Color DarkFrameColor
        {
            get
            {
                return darkFrameColor;
            }
            set
            {
                if (darkFrameColor != value)
                {
                    darkFrameColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva textu.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                if (textColor != value)
                {
                    textColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva textu pri prejeti kurzoru.
        /// </summary>
        public Color TextHoverColor
        {
            get
            {
                return textHoverColor;
            }
            set
            {
                if (textHoverColor != value)
                {
                    textHoverColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Vykresleni komponenty.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.Control.Paint"></see> arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Centering on both axes places the caption in the middle of the button whatever its
            // size; both branches use this format.
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            // The hover branch does not check Enabled, so the hover look is drawn whenever the
            // cursor is over the control.
            if (isHover)
            {
                Pen lightPen = new Pen(lightFrameColor);
                Pen darkPen = new Pen(darkFrameColor);
                // The gradient runs top to bottom at 90 degrees, over a rectangle one pixel
                // smaller than the client area in each direction, and the fill then covers the
                // whole ClientRectangle.
                LinearGradientBrush lgb = new LinearGradientBrush(
                    new Rectangle(0, 0, this.ClientSize.Width-1, this.ClientSize.Height-1),
                    hoverGradientStartColor, hoverGradientEndColor,
                    90.0f);
                e.Graphics.FillRectangle(lgb, this.ClientRectangle);
                // Light lines on the left and top and dark lines on the right and bottom give a
                // raised look. For a 24x20 client: light (0,20)-(0,0) and (0,0)-(24,0), dark
                // (23,0)-(23,20) and (23,19)-(0,19); points at x 24 or y 20 lie outside the client
                // area and are clipped.
                e.Graphics.DrawLine(lightPen, 0,this.ClientSize.Height,0,0);
                e.Graphics.DrawLine(lightPen, 0,0,this.ClientSize.Width,0);
                e.Graphics.DrawLine(darkPen, this.ClientSize.Width - 1, 0, this.ClientSize.Width - 1, this.ClientSize.Height);
                e.Graphics.DrawLine(darkPen, this.ClientSize.Width - 1, this.ClientSize.Height - 1, 0, this.ClientSize.Height - 1);
                e.Graphics.DrawString(buttonText, this.Font,
                    new SolidBrush(textHoverColor), this.ClientRectangle, drawFormat);

            }
            else
                e.Graphics.DrawString(buttonText, this.Font,
                    new SolidBrush(this.Enabled?textColor : Color.FromName("InactiveCaption")), this.ClientRectangle, drawFormat);
        }
        /// <summary>
        /// Handler pro prejeti kurzoru nad tlacitkem.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.Control.MouseEnter"/> arguments</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // The base call runs first, so MouseEnter subscribers still see isHover false; the
            // flag is then set and a repaint requested.
            base.OnMouseEnter(e);
            isHover = true;
            this.Invalidate();
        }
        /// <summary>
        /// Handler pro opusteni kurzoru ovladaciho panelu.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.Control.MouseLeave"/> arguments</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Here the flag is cleared before the base call, so MouseLeave subscribers already see
            // isHover false; the repaint itself happens later.
            isHover = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }
    }
}
