/*
 * Draws a panel whose padded client area is filled with a linear gradient, outlined by up to four
 * one-pixel frame lines, and overlaid with one line of text and an optional image. All appearance
 * settings live in private fields, and each property setter stores its value and calls Invalidate,
 * so the next OnPaint reads the new state. Resizing also invalidates, so the gradient and lines
 * are rebuilt for the new size. OnPaint layers its output in a fixed order: gradient, frame lines,
 * text, then the image on top. GetColorsFromThemeManager can replace all four frame colors at once
 * with the theme's outer gray line color.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Panel zobrazeny od prohlizece do leveho panelu s barevnym prechodem.
    /// </summary>
    public class AVGradientPanel : Panel
    {
        /// <summary>
        /// Vychozi konstruktor
        /// </summary>
        public AVGradientPanel()
        {
            // Painting to an off-screen buffer first keeps the full repaint after each property
            // change and resize from flickering; DoubleBufferedEnabled can switch this off again.
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Makes the protected DoubleBuffered flag of Control readable and writable from outside,
        /// for example from the designer or a host form; it holds no state of its own.
        /// </summary>
        public bool DoubleBufferedEnabled
        {
            get
            {
                return base.DoubleBuffered;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Optional image drawn at (imageXPos, imageYPos); when it is set, the text area starts to
        /// its right. Null means no image, and the text then uses the whole padded area.
        /// </summary>
        private Image image;
        /// <summary>
        /// Each of the four frame flags turns one edge line on or off independently; all edges are
        /// drawn by default.
        /// </summary>
        private bool drawTopLine = true;
        private bool drawBottomLine = true;
        private bool drawLeftLine = true;
        private bool drawRightLine = true;
        private bool drawGradient = true;
        /// <summary>
        /// Named system colors, so the default gradient runs from the lightest control color to the
        /// light control color of the current Windows scheme.
        /// </summary>
        private Color colorGradientStart = Color.FromName("ControlLightLight");
        private Color colorGradientEnd = Color.FromName("ControlLight");
        /// <summary>
        /// Frame colors default to gray; GetColorsFromThemeManager or FrameColor overwrite all four
        /// together.
        /// </summary>
        private Color frameTopColor = Color.Gray;
        private Color frameBottomColor = Color.Gray;
        private Color frameLeftColor = Color.Gray;
        private Color frameRightColor = Color.Gray;
        /// <summary>
        /// Angle in degrees passed to LinearGradientBrush, measured clockwise from the x-axis; the
        /// default 90 puts colorGradientStart at the top and colorGradientEnd at the bottom.
        /// </summary>
        private float gradientAngle = 90.0f;
        /// <summary>
        /// Backing store for the overridden Text property; an empty string means no text is drawn
        /// outside design mode.
        /// </summary>
        private string text = string.Empty;

        /// <summary>
        /// Both alignments go into the StringFormat in OnPaint and apply inside the text rectangle,
        /// which is narrowed when an image is present.
        /// </summary>
        private StringAlignment horizontalTextAlignment = StringAlignment.Center;
        private StringAlignment verticalTextAlignment = StringAlignment.Center;

        /// <summary>
        /// Image position in client coordinates; Padding is not added to it. imageXPos also moves
        /// the left edge of the text rectangle.
        /// </summary>
        private int imageXPos = 4;
        private int imageYPos = 3;

        /// <summary>
        ///             Vykresleni panelu.
        /// </summary>
        /// <param name="e">arguments</param>
        /// <see cref="System.Windows.Forms.Control.Paint"></see>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The drawing area is the client rectangle shrunk by Padding on every side. Example: a
            // 200x50 client with Padding 5 on all sides gives X=5, Y=5, Width=190, Height=40. With
            // large padding the width or height can become zero or negative.
            Rectangle clipRect = new Rectangle(this.ClientRectangle.Left + this.Padding.Left,
                                               this.ClientRectangle.Top + this.Padding.Top,
                                               this.ClientRectangle.Width - this.Padding.Right - this.Padding.Left,
                                               this.ClientRectangle.Height - this.Padding.Bottom - this.Padding.Top);
            
            // The fill is skipped when padding leaves no positive width or height, since the
            // gradient brush needs a non-empty rectangle to span.
            if (drawGradient)
                if (clipRect.Width > 0 && clipRect.Height > 0)
                    e.Graphics.FillRectangle(new LinearGradientBrush(clipRect, colorGradientStart, colorGradientEnd, gradientAngle), clipRect);

            // Frame lines are drawn after the gradient so they stay visible above it, each with
            // its own color. With zero padding and a 100x40 client the lines are top (0,0)-(99,0),
            // bottom (0,39)-(99,39), left (0,0)-(0,39) and right (99,0)-(99,39); the -1 keeps the
            // right and bottom lines on the last pixel column and row.
            if (drawTopLine)
                e.Graphics.DrawLine(new Pen(frameTopColor), clipRect.X, clipRect.Y, clipRect.Width - 1, clipRect.Y);
            if (drawBottomLine)
                e.Graphics.DrawLine(new Pen(frameBottomColor), clipRect.X, clipRect.Height - 1, clipRect.Width - 1, clipRect.Height - 1);
            if (drawLeftLine)
                e.Graphics.DrawLine(new Pen(frameLeftColor), clipRect.X, clipRect.Y, clipRect.X, clipRect.Height - 1);
            if (drawRightLine)
                e.Graphics.DrawLine(new Pen(frameRightColor), clipRect.Width - 1, clipRect.Y, clipRect.Width - 1, clipRect.Height - 1);

            // Text is drawn when it is non-empty, and in design mode also when it is empty, so an
            // otherwise blank panel still shows its control name there.
            if (text != String.Empty || DesignMode)
            {
                Rectangle textRect;
                // With an image, the text rectangle begins 4 pixels right of the image and keeps
                // the padded top and height. Example: imageXPos 4, a 16-pixel-wide image and a
                // clip width of 190 give X = 4+16+4 = 24 and Width = 190-4-16-4 = 166.
                if (image != null)
                    textRect = new Rectangle(imageXPos + image.Width + 4, clipRect.Top , clipRect.Width - imageXPos - image.Width - 4, clipRect.Height);
                else
                    textRect = clipRect;

                // The using blocks dispose the StringFormat and the brush once the string is
                // drawn.
                using (StringFormat drawFormat = new StringFormat())
                {
                    drawFormat.Alignment = horizontalTextAlignment;                   
                    drawFormat.LineAlignment = verticalTextAlignment;
                    // NoWrap together with EllipsisCharacter keeps the caption on one line and
                    // ends it with an ellipsis when it is wider than the text rectangle.
                    drawFormat.Trimming = StringTrimming.EllipsisCharacter;
                    drawFormat.FormatFlags = StringFormatFlags.NoWrap;

                    using (SolidBrush drawBrush = new SolidBrush(ForeColor))
                    {
                        // Falls back to the control Name only when the text is empty in design
                        // mode; at run time the condition is false and the stored text is drawn.
                        e.Graphics.DrawString((text == String.Empty && DesignMode) ? this.Name : text, this.Font, drawBrush, textRect, drawFormat);
                    }
                }
            }
            // The image is drawn last, so it sits above the gradient, the frame lines and any text
            // that overlaps its position.
            if (image != null)
            {
                Point point = new Point(imageXPos,imageYPos);
                e.Graphics.DrawImage(image, point );
            }
        }
        /// <summary>
        /// Vyvolana pri zmene velikosti panelu.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.Control.SizeChanged"/> arguments</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Invalidating the whole control makes the gradient, whose brush spans the current
            // clip rectangle, and the size-dependent frame lines repaint in full instead of only
            // in newly exposed areas.
            this.Invalidate();            
            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Vyvolana pri zmene velikosti panelu.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.Control.Resize"/> arguments</param>
        protected override void OnResize(EventArgs e)
        {
            // Resize gets the same full invalidation as SizeChanged, so the panel is redrawn
            // whichever notification arrives.
            this.Invalidate();
            base.OnResize(e);
        }
        /// <summary>
        /// Nastavi barvu panelu.
        /// </summary>
        public void GetColorsFromThemeManager()
        {
            // Reads the theme entry for the outer gray panel line and uses its FirstColor for
            // every edge.
            ColorElementData colorElementData = ThemeColorManager.GetColorElementData(ColorElement.PanelOuterGrayLine);

            frameTopColor = colorElementData.FirstColor;
            frameBottomColor = colorElementData.FirstColor;
            frameLeftColor = colorElementData.FirstColor;
            frameRightColor = colorElementData.FirstColor;
            // The fields are written directly, bypassing the property setters and their Invalidate
            // calls, so one explicit repaint request is made here.
            this.Invalidate();
        }

        /// <summary>
        /// Priznak zda vykreslit gradientni prechod.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Priznak zda se ma vykresli gradientni prechod")]
        public bool DrawGradient
        {
            get
            {
                return drawGradient;
            }
            set
            {
                // Like most setters here, this compares first and invalidates only when the value
                // really changes, so assigning the same value causes no repaint.
                if (drawGradient != value)
                {
                    drawGradient = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// text
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Text v panelu")]
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                // The value goes into the private text field; base.Text is not assigned, and
                // OnPaint reads only this field.
                if (text != value)
                {
                    text = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Priznak zda vykreslit na panelu horni linku.
        /// </summary>
        [Category("Design")]
        [Description("Příznak zda vykreslovat horní linku")]
        public bool DrawTopLine
        {
            get
            {
                return drawTopLine;
            }
            set
            {
                if (drawTopLine != value)
                {
                    drawTopLine = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Priznak zda vykreslit na panelu dolni linku.
        /// </summary>
        [Category("Design")]
        [Description("Příznak zda vykreslovat dolní linku")]
        public bool DrawBottomLine
        {
            get
            {
                return drawBottomLine;
            }
            set
            {
                if (drawBottomLine != value)
                {
                    drawBottomLine = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Priznak zda vykreslit na leve strane linku.
        /// </summary>
        [Category("Design")]
        [Description("Příznak zda vykreslovat levou linku")]
        public bool DrawLeftLine
        {
            get
            {
                return drawLeftLine;
            }
            set
            {
                if (drawLeftLine != value)
                {
                    drawLeftLine = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Priznak zda vykreslit na prave strane linku.
        /// </summary>
        [Category("Design")]
        [Description("Příznak zda vykreslovat pravou linku")]
        public bool DrawRightLine
        {
            get
            {
                return drawRightLine;
            }
            set
            {
                if (drawRightLine != value)
                {
                    drawRightLine = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva pocatku barevneho prechodu.
        /// </summary>
        [Category("Design")]
        [Description("Barva pro začátek barevného přechodu")]
        public Color ColorGradientStart
        {
            get
            {
                return colorGradientStart;
            }
            set
            {
                if (colorGradientStart != value)
                {
                    colorGradientStart = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva konce barevneho prechodu.
        /// </summary>
        [Category("Design")]
        [Description("Barva pro konec barevného přechodu")]
        public Color ColorGradientEnd
        {
            get
            {
                return colorGradientEnd;
            }
            set
            {
                if (colorGradientEnd != value)
                {
                    colorGradientEnd = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva leve carky panelu.
        /// </summary>
        [Category("Design")]
        [Description("Barva leve linky na okraji")]
        public Color FrameLeftColor
        {
            get
            {
                return frameLeftColor;
            }
            set
            {
                if (frameLeftColor != value)
                {
                    frameLeftColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva prave carky panelu.
        /// </summary>
        [Category("Design")]
        [Description("Barva prave linky na okraji")]
        public Color FrameRightColor
        {
            get
            {
                return frameRightColor;
            }
            set
            {
                if (frameRightColor != value)
                {
                    frameRightColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva horni carky panelu.
        /// </summary>
        [Category("Design")]
        [Description("Barva horni linky na okraji")]
        public Color FrameTopColor
        {
            get
            {
                return frameTopColor;
            }
            set
            {
                if (frameTopColor != value)
                {
                    frameTopColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva spodni carky panelu.
        /// </summary>
        [Category("Design")]
        [Description("Barva spodni linky na okraji")]
        public Color FrameBottomColor
        {
            get
            {
                return frameBottomColor;
            }
            set
            {
                if (frameBottomColor != value)
                {
                    frameBottomColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Barva cary panelu.
        /// </summary>
        [Browsable(false)]
        [Description("Barva linek na okraji")]
        public Color FrameColor
        {
            // Write-only shortcut that gives all four edges one color and always invalidates, even
            // when nothing changes; Browsable(false) hides it from the property grid.
            set
            {
                frameLeftColor = value;
                frameTopColor = value;
                frameRightColor = value;
                frameBottomColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Uhel barevneho prechodu.
        /// </summary>
        [Category("Design")]
        [Description("Úhel barevného přechodu ve stupních")]
        public float GradientAngle
        {
            get
            {
                return gradientAngle;
            }
            set
            {
                // Any float is stored; the angle takes effect when the next OnPaint creates a new
                // gradient brush.
                if (gradientAngle != value)
                {
                    gradientAngle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Horizontální zarovnání textu.
        /// </summary>
        [Category("Design")]
        [Description("Horizontalni centrovani textu")]
        public StringAlignment HorizontalStringAlignment
        {
            get
            {
                return horizontalTextAlignment;
            }
            set
            {
                if (horizontalTextAlignment != value)
                {
                    horizontalTextAlignment = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Vertikální zarovnání textu.
        /// </summary>
        [Category("Design")]
        [Description("Vertikalni centrovani textu")]
        public StringAlignment VerticalStringAlignment
        {
            get
            {
                return verticalTextAlignment;
            }
            set
            {
                if (verticalTextAlignment != value)
                {
                    verticalTextAlignment = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// x-ova souradnice obrazku
        /// </summary>
        [Category("Design")]
        [Description("X-ova souradnice obrazku")]
        public int ImageXPos
        {
            get
            {
                return imageXPos;
            }
            set
            {
                // Changing imageXPos moves the image and, when an image is set, also the start of
                // the text rectangle.
                if (imageXPos != value)
                {
                    imageXPos = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// y-ova souradnice obrazku
        /// </summary>
        [Category("Design")]
        [Description("Y-ova souradnice obrazku")]
        public int ImageYPos
        {
            get
            {
                return imageYPos;
            }
            set
            {
                if (imageYPos != value)
                {
                    imageYPos = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// obrazek
        /// </summary>
        [Category("Design")]
        [Description("Obrazek")]
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                // There is no equality check here, so every assignment, including null, triggers a
                // repaint; null removes the image and gives the text the full padded area.
                image = value;
                this.Invalidate();
            }
        }
    }
}
