/*
 * Paints the caption strip of a dock panel: a linear gradient fill, optional one-pixel border
 * lines on each side, and the caption text. Default colours are read from ThemeColorManager once
 * in the constructor, while the gradient angle is fetched again on every paint. The owning panel
 * sets Active and Text, and every setter invalidates only on an actual change, so the next OnPaint
 * picks up the new state.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Represents the header object of a <see cref="T:AVDockPanel"/>
    /// </summary>
    public class AVDockPanelHeader : UserControl
    {
        /// <summary>
        /// Null until Text is first assigned; the overridden Text property stores it here, and this
        /// is the value OnPaint draws.
        /// </summary>
        private string text;
        private bool active = false;
        /// <summary>
        /// By default the top, left and right borders are drawn, with no bottom line.
        /// </summary>
        private bool drawTopLine = true;
        private bool drawBottomLine = false;
        private bool drawLeftLine = true;
        private bool drawRightLine = true;
        /// <summary>
        /// Field initialisers give system-colour fallbacks, but the constructor replaces each of
        /// them with a theme colour.
        /// </summary>
        private Color lineColor = SystemColors.ControlDarkDark;
        private Color activePanelStartColor = SystemColors.Highlight;
        private Color activePanelEndColor = SystemColors.HotTrack;
        private Color activePanelFontColor = SystemColors.HighlightText;
        private Color inactivePanelStartColor = SystemColors.ControlLightLight;
        private Color inactivePanelEndColor = SystemColors.ControlDarkDark;
        private Color inactivePanelFontColor = SystemColors.HighlightText;

        public AVDockPanelHeader()
        {
            // The panel reads this strip height after construction to size its pin and close
            // buttons.
            Height = 24;
            DoubleBuffered = true;

            // defaultni barvy vezmu z theme
            ColorElementData eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelActiveHeader);
            // The active gradient takes its start and end from the theme element's first and
            // second colours; the inactive pair follows the same pattern.
            activePanelStartColor = eld.FirstColor;
            activePanelEndColor = eld.SecondColor;

            eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelInactiveHeader);
            inactivePanelStartColor = eld.FirstColor;
            inactivePanelEndColor = eld.SecondColor;

            //barvy pro font
            eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelActiveHeaderFontColor);
            // Font colours use only the first colour of their theme elements.
            activePanelFontColor = eld.FirstColor;

            eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelInActiveHeaderFontColor);
            inactivePanelFontColor = eld.FirstColor;

            // The border line colour comes from its own theme element.
            eld = ThemeColorManager.GetColorElementData(ColorElement.PanelOuterGrayLine);
            lineColor = eld.FirstColor; 
            
            // Assigning an explicit font replaces the inherited one, so later changes to the
            // parent's Font do not reach the caption.
            Font = new Font("Arial", 12, FontStyle.Bold);
        }

        /// <summary>
        /// Selects which colour set OnPaint uses; the owning panel sets it from its own Active
        /// setter.
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                if (active != value)
                {
                    active = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The override keeps the value in the local field and repaints the caption only when it
        /// changes.
        /// </summary>
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (text != value)
                {
                    text = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Each border flag repaints on change; OnPaint draws the matching edge line only when its
        /// flag is true.
        /// </summary>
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

        public Color LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                if (lineColor != value)
                {
                    lineColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ActivePanelStartColor
        {
            get
            {
                return activePanelStartColor;
            }
            set
            {
                if (activePanelStartColor != value)
                {
                    activePanelStartColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ActivePanelEndColor
        {
            get
            {
                return activePanelEndColor;
            }
            set
            {
                if (activePanelEndColor != value)
                {
                    activePanelEndColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ActivePanelFontColor
        {
            get
            {
                return activePanelFontColor;
            }
            set
            {
                if (activePanelFontColor != value)
                {
                    activePanelFontColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactivePanelStartColor
        {
            get
            {
                return inactivePanelStartColor;
            }
            set
            {
                if (inactivePanelStartColor != value)
                {
                    inactivePanelStartColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactivePanelEndColor
        {
            get
            {
                return inactivePanelEndColor;
            }
            set
            {
                if (inactivePanelEndColor != value)
                {
                    inactivePanelEndColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactivePanelFontColor
        {
            get
            {
                return inactivePanelFontColor;
            }
            set
            {
                if (inactivePanelFontColor != value)
                {
                    inactivePanelFontColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Fills the whole client rectangle with a gradient chosen by active, draws the enabled
        /// border lines over it, and draws the caption text last so it sits on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //v this.Font je font, ktery ma headerna dane panelu, nenastavuji to na obrazovce, ale 
            //rucne (v kodu)

            LinearGradientBrush gb;
            // Start and end colours come from the fields, but the angle is fetched from the theme
            // on each paint, so overriding the colours does not fix the angle.
            if (active)
                gb = new LinearGradientBrush(this.ClientRectangle,
                        activePanelStartColor,
                        activePanelEndColor,
                        ThemeColorManager.GetColorElementData(ColorElement.DockPanelActiveHeader).GradientAngle);
            else
                gb = new LinearGradientBrush(this.ClientRectangle,
                        inactivePanelStartColor,
                        inactivePanelEndColor,
                        ThemeColorManager.GetColorElementData(ColorElement.DockPanelInactiveHeader).GradientAngle);
            e.Graphics.FillRectangle(gb, this.ClientRectangle);

            Pen p = new Pen(lineColor);
            // Lines end at ClientSize - 1 because the last visible column and row sit at width-1
            // and height-1; on a 100x24 strip the right line runs at x 99 from y 0 to 23.
            if (drawTopLine) e.Graphics.DrawLine(p, 0, 0, ClientSize.Width - 1, 0);
            if (drawBottomLine) e.Graphics.DrawLine(p, 0, ClientSize.Height - 1, ClientSize.Width - 1, ClientSize.Height - 1);
            if (drawLeftLine) e.Graphics.DrawLine(p, 0, 0, 0, ClientSize.Height - 1);
            if (drawRightLine) e.Graphics.DrawLine(p, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height - 1);

            // The caption colour follows active the same way the gradient does.
            SolidBrush sb = new SolidBrush(active ? activePanelFontColor : inactivePanelFontColor);

            // Text is left-aligned, centred vertically, kept on one line, and cut at a word
            // boundary with an ellipsis when it is wider than the strip.
            StringFormat sformat = new StringFormat();
            sformat.Alignment = StringAlignment.Near;
            sformat.LineAlignment = StringAlignment.Center;
            sformat.Trimming = StringTrimming.EllipsisWord;
            sformat.FormatFlags = StringFormatFlags.NoWrap;
            // The text is laid out in the full client rectangle, so it starts at the left edge and
            // can run under the child buttons drawn over the right end.
            e.Graphics.DrawString(text, this.Font, sb, this.ClientRectangle, sformat);
        }
    }
}
