/*
 * Draws a small header button whose face is a bitmap loaded from the assembly's embedded resources
 * on every paint. ButtonType chooses the close or pin image set, and Active, Checked and the hover
 * state choose the variant within it. Each of these repaints only on change. While the pointer is
 * over the button, a filled background and a one-pixel frame are drawn behind the image in theme
 * colours read in the constructor. Clicks reach the owning panel through the standard Click event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class AVDockPanelHeaderButton : UserControl
    {
        /// <summary>
        /// Manifest resource names for the six bitmaps; a name that does not resolve gives a null
        /// stream, and the button then paints neither image nor hover background.
        /// </summary>
        private const string RES_CLOSE_BUTTON_ACTIVE = "GUI.Components.bitmaps.krizek_1.bmp";
        private const string RES_CLOSE_BUTTON_INACTIVE = "GUI.Components.bitmaps.krizek_0.bmp";

        private const string RES_PIN_BUTTON_CHECKED_ACTIVE = "GUI.Components.bitmaps.spendlik_1.bmp";
        private const string RES_PIN_BUTTON_CHECKED_INACTIVE = "GUI.Components.bitmaps.spendlik_0.bmp";
        private const string RES_PIN_BUTTON_ACTIVE = "GUI.Components.bitmaps.spendlik_l_1.bmp";
        private const string RES_PIN_BUTTON_INACTIVE = "GUI.Components.bitmaps.spendlik_l_0.bmp";

        /// <summary>
        /// One ToolTip per button; text is attached to it only through ToolTipText.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private string toolTipText;
        /// <summary>
        /// Set and cleared by the mouse enter and leave overrides; only OnPaint reads it.
        /// </summary>
        private bool hovering = false;
        private bool active = false;
        /// <summary>
        /// Affects only the images of a pin button; the close branch of OnPaint ignores it.
        /// </summary>
        private bool pinChecked;
        private Color activeHoverColor = SystemColors.Highlight;                // inside border color when hovering_and_panel_is_active
        private Color activeHoverColorFrame = SystemColors.Highlight;           // outside border color when hovering_and_panel_is_active
        private Color inactiveHoverColor = SystemColors.ControlLight;           // inside border color when hovering_and_panel_is_active_not
        private Color inactiveHoverColorFrame = SystemColors.ControlDarkDark;   // outside border color when hovering_and_panel_is_active_not
        private AVDockPanelHeaderButtonType buttonType = AVDockPanelHeaderButtonType.CloseButton;
            
        public AVDockPanelHeaderButton()
        {
            // 13x13 is only the starting size; the dock panel stretches the height to its header's
            // client height.
            Height = 13;
            Width = 13;

            // The tooltip appears after 300 ms and stays for 5 seconds, and ShowAlways lets it
            // show even when the form is not the active window.
            toolTip = new ToolTip();
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 300;
            toolTip.ReshowDelay = 200;
            toolTip.ShowAlways = true;

            DoubleBuffered = true;
            // A fully transparent back colour lets the header gradient show around the bitmap when
            // no hover background is drawn.
            this.BackColor = Color.FromArgb(0, 0, 0, 0);


            //naturam si barvy pro pozadi, kdyz je nad tlacitkem zadana mys z theme
            ColorElementData eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelActiveHeaderButton);
            // Hover fill and frame colours come from the first and second colours of two theme
            // elements, one for an active and one for an inactive panel.
            activeHoverColor = eld.FirstColor;
            activeHoverColorFrame = eld.SecondColor;

            eld = ThemeColorManager.GetColorElementData(ColorElement.DockPanelInActiveHeaderButton);
            inactiveHoverColor = eld.FirstColor;
            inactiveHoverColorFrame = eld.SecondColor;
        }

        public bool Checked
        {
            get
            {
                return pinChecked;
            }
            set
            {
                if (pinChecked != value)
                {
                    pinChecked = value;
                    this.Invalidate();
                }
            }
        }

        public AVDockPanelHeaderButtonType ButtonType
        {
            get
            {
                return buttonType;
            }
            set
            {
                if (buttonType != value)
                {
                    buttonType = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Each change re-registers the text with the ToolTip for this control.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return toolTipText;
            }
            set
            {
                if (toolTipText != value)
                {
                    toolTipText = value;
                    toolTip.SetToolTip(this, toolTipText);
                }
            }
        }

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

        public Color ActiveHoverColor
        {
            get
            {
                return activeHoverColor;
            }
            set
            {
                if (activeHoverColor != value)
                {
                    activeHoverColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ActiveHoverColorFrame
        {
            get
            {
                return activeHoverColorFrame;
            }
            set
            {
                if (activeHoverColorFrame != value)
                {
                    activeHoverColorFrame = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactiveHoverColor
        {
            get
            {
                return inactiveHoverColor;
            }
            set
            {
                if (inactiveHoverColor != value)
                {
                    inactiveHoverColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactiveHoverColorFrame
        {
            get
            {
                return inactiveHoverColorFrame;
            }
            set
            {
                if (inactiveHoverColorFrame != value)
                {
                    inactiveHoverColorFrame = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hover state drives both the background frame and, for an unchecked pin, the image
        /// choice, so entering and leaving both repaint.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            
            hovering = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            hovering = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The hover rectangle is shifted one pixel down with the full height kept, so its top
            // row stays unpainted and its last row falls outside the client area.
            Rectangle rect = new Rectangle(this.ClientRectangle.X,
                this.ClientRectangle.Y + 1,
                this.ClientRectangle.Width,
                this.ClientRectangle.Height);

            //načtu obrazek
            System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream _imageStream = null;

            // Any value other than PinButton falls to the close-button images through the default
            // label.
            switch (buttonType)
            {
                case AVDockPanelHeaderButtonType.CloseButton:
                default:
                    _imageStream = _assembly.GetManifestResourceStream(active ? RES_CLOSE_BUTTON_ACTIVE : RES_CLOSE_BUTTON_INACTIVE);
                    break;
                case AVDockPanelHeaderButtonType.PinButton:

                    // For a pin, Checked picks the checked pair and Active picks within it; an
                    // unchecked pin shows the active image when hovering or active, so hovering on
                    // an inactive panel still shows it.
                    _imageStream = _assembly.GetManifestResourceStream(pinChecked ?
                                                            (active ? RES_PIN_BUTTON_CHECKED_ACTIVE : RES_PIN_BUTTON_CHECKED_INACTIVE)
                                                            :
                                                            (hovering | active ? RES_PIN_BUTTON_ACTIVE : RES_PIN_BUTTON_INACTIVE)
                                        
                                        );

                    break;
            }

            if (_imageStream != null)
            {
                Bitmap img = Image.FromStream(_imageStream) as Bitmap;

                // Fuchsia pixels in the bitmap become transparent, so the hover fill or the header
                // gradient shows through.
                img.MakeTransparent(Color.Fuchsia);

                //pozadi obdelniku u klavesy            
                if (hovering && active)
                {
                    // Active and hovering: fill with the active hover colour, then trace a
                    // four-line frame that starts at y 1 and returns along the left edge to y 0.
                    e.Graphics.FillRectangle(new SolidBrush(activeHoverColor), rect);
                    Pen p = new Pen(activeHoverColorFrame);

                    e.Graphics.DrawLine(p, 0, 1, ClientSize.Width - 1, 1);
                    e.Graphics.DrawLine(p, ClientSize.Width - 1, 1, ClientSize.Width - 1, ClientSize.Height - 1);
                    e.Graphics.DrawLine(p, ClientSize.Width - 1, ClientSize.Height - 1, 0, ClientSize.Height - 1);
                    e.Graphics.DrawLine(p, 0, ClientSize.Height - 1, 0, 0);

                }
                else
                {
                    // Reaching here while hovering means active is false, so the ternaries resolve
                    // to the inactive hover colours; without hover nothing is drawn behind the
                    // image.
                    if (hovering)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(active ? activeHoverColor : inactiveHoverColor), rect);
                        Pen p = new Pen(active ? activeHoverColorFrame : inactiveHoverColorFrame);
                        e.Graphics.DrawLine(p, 0, 1, ClientSize.Width - 1, 1); 
                        e.Graphics.DrawLine(p, ClientSize.Width - 1, 1, ClientSize.Width - 1, ClientSize.Height - 1); 
                        e.Graphics.DrawLine(p, ClientSize.Width - 1, ClientSize.Height - 1, 0, ClientSize.Height - 1); 
                        e.Graphics.DrawLine(p, 0, ClientSize.Height - 1, 0, 0); 
                    }
                }

                // The image is centred with integer division, so a 9x9 bitmap on a 13x24 button is
                // drawn at (2, 7).
                e.Graphics.DrawImage(img,
                    (this.ClientSize.Width - img.Width) / 2,
                    (this.ClientSize.Height - img.Height) / 2
                );
                // Bitmap and stream are released after each paint, since the next paint loads them
                // again from the resources.
                img.Dispose();
                _imageStream.Dispose();
            }

        }
    }
}
