/*
 * Builds a dockable panel that hosts a header strip with pin and close buttons. It reserves a
 * 3-pixel grip on the edge that faces the rest of the form and lets the user drag that grip to
 * resize the panel. Setting Dock chooses the grip edge through Padding and repositions the header
 * and buttons. The mouse handlers read the same edge to pick a split cursor, start sizing on a
 * left press, update Height or Width while moving, and stop on release. Clicks on the header and
 * its buttons are re-raised as panel events with the panel as sender, and a mouse-activation
 * message sets Active, which is pushed down to the header and both buttons.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// Represents a docking panel
    /// </summary>
    public class AVDockPanel : Panel
	{
        /// <summary>
        /// Handles AVDockPanel events
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        public delegate void PinButtonClick(object sender);

        /// <summary>
        /// Handles AVDockPanel events
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        public delegate void CloseButtonClick(object sender);

        /// <summary>
        /// Handles AVDockPanel events
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        public delegate void HeaderClick(object sender);

        /// <summary>
        /// Handles AVDockPanel events
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        public delegate void Activate(object sender);

        /// <summary>
        /// Occurs when a AVDockPanel header is clicked
        /// </summary>
        public event HeaderClick OnHeaderClick;

        /// <summary>
        /// Occurs when a AVDockPanel pin button is clicked
        /// </summary>
        public event PinButtonClick OnPinButtonClick;

        /// <summary>
        /// Occurs when a AVDockPanel close button is clicked
        /// </summary>
        public event CloseButtonClick OnCloseButtonClick;

        /// <summary>
        /// Occurs when a AVDockPanel is activated
        /// </summary>
        public event Activate OnActivate;

        /// <summary>
        /// Highlight state shared with the header and both buttons; it changes only through Active,
        /// so the children stay in step.
        /// </summary>
        private bool active = false;
        /// <summary>
        /// True from a left press on the grip strip until the next mouse-up; while it is set, every
        /// mouse move resizes the panel.
        /// </summary>
        private bool sizing = false;
        private bool sliding = false;
        /// <summary>
        /// Lower bound in pixels for the height or width a drag can produce; the setter accepts any
        /// value without checks.
        /// </summary>
        private int minPanelSize = 50;
        /// <summary>
        /// Default colours are looked up by system known-colour name; each colour setter below
        /// repaints only when the value actually changes.
        /// </summary>
        private Color activeColor = Color.FromName("ActiveCaption");
        private Color inactiveColor = Color.FromName("InactiveCaption");
        private Color activeTextColor = Color.FromName("ActiveCaptionText");
        private Color inactiveTextColor = Color.FromName("InactiveCaptionText");
        private Color hottrackColor = Color.FromName("MenuHighlight");
        /// <summary>
        /// Thickness of the grip strip in pixels, used both as the Padding on the docked edge and
        /// as the hit zone that starts a resize.
        /// </summary>
        private const int PADDING_WIDTH = 3;
        private AVDockPanelHeaderButton closeButton;
        private AVDockPanelHeaderButton pinButton;
        private AVDockPanelHeader header;
        private int restoreSize;
        
        /// <summary>
        /// Initializes a new instance of the AVDockPanel class
        /// </summary>
		public AVDockPanel()
		{
            //Double-buffered
            DoubleBuffered = true;
			
            //Panel header
            header = new AVDockPanelHeader();
            // Parenting puts the header in the panel's client area; its Top stays 0 and its first
            // left offset equals the grip width.
            header.Parent = this;
            header.Left = PADDING_WIDTH;
            header.Width = this.ClientSize.Width;

            //PinButton
            pinButton = new AVDockPanelHeaderButton();
            // Both buttons are children of the header, so their Left values are header
            // coordinates; the Top|Right anchor keeps them at the header's right end as it widens
            // or shrinks.
            pinButton.Parent = header;
            pinButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pinButton.ButtonType = AVDockPanelHeaderButtonType.PinButton;
            pinButton.Click += new EventHandler(pinButton_Click);

            //CloseButton
            closeButton = new AVDockPanelHeaderButton();
            closeButton.Parent = header;
            closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            closeButton.ButtonType = AVDockPanelHeaderButtonType.CloseButton;
            closeButton.Click += new EventHandler(closeButton_Click);

            // Close sits rightmost and pin directly left of it, computed from the client width
            // before Dock is set; the Dock setter recomputes both.
            closeButton.Left = this.ClientSize.Width - closeButton.Width;
            pinButton.Left = this.ClientSize.Width - closeButton.Width - pinButton.Width;

            // The header is anchored after the buttons are placed, so later panel resizes stretch
            // the header and, through the buttons' own anchors, carry them along.
            header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            header.Click += new EventHandler(header_Click);

            // Buttons take the header's full client height instead of their own 13-pixel default,
            // so their hover frame spans the whole strip.
            closeButton.Height = header.ClientSize.Height;
            pinButton.Height = header.ClientSize.Height;
		}

        /// <summary>
        /// Gets panel's header object
        /// </summary>
        public AVDockPanelHeader Header
        {
            get
            {
                return header;
            }
        }

        /// <summary>
        /// Gets or sets panel's minimum size
        /// </summary>
        public int MinPanelSize
        {
            get
            {
                return minPanelSize;
            }
            set
            {
                minPanelSize = value;
            }
        }

        /// <summary>
        /// Holds a size value for callers; this class only stores and returns it.
        /// </summary>
        public int RestoreSize 
        { 
            get 
            { 
                return restoreSize; 
            } 
            set 
            { 
                restoreSize = value; 
            } 
        }

        /// <summary>
        /// Besides docking, the setter decides which edge carries the grip strip and realigns the
        /// header and buttons to the new client width.
        /// </summary>
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;

                // The padding goes on the side facing the rest of the form: Bottom pads the top,
                // Left pads the right, and so on; Fill and None get no grip.
                if (value == DockStyle.Fill || value == DockStyle.None)
                    this.Padding = new Padding(0);
                else if (value == DockStyle.Bottom)
                    this.Padding = new Padding(0, PADDING_WIDTH, 0, 0);
                else if (value == DockStyle.Left)
                    this.Padding = new Padding(0, 0, PADDING_WIDTH, 0);
                else if (value == DockStyle.Right)
                    this.Padding = new Padding(PADDING_WIDTH, 0, 0, 0);
                else if (value == DockStyle.Top)
                    this.Padding = new Padding(0, 0, 0, PADDING_WIDTH);

                // Worked example: a 200-pixel-wide panel docked Left has Padding.Right 3, so the
                // header becomes 196 wide at Left 0.
                header.Width = this.ClientSize.Width - this.Padding.Right - 1;  //1px pro jistotu (jinak se mi jedno oriznlo)
                header.Left = this.Padding.Left;
                // Continuing that example with 13-pixel buttons, close lands at 200 - 13 - 3 - 2 =
                // 182 and pin at 169, both in header coordinates.
                closeButton.Left = this.ClientSize.Width - closeButton.Width - this.Padding.Right - 2;
                pinButton.Left = this.ClientSize.Width - closeButton.Width - pinButton.Width - this.Padding.Right - 2;
            }
        }

        /// <summary>
        /// Gets or sets whether the panel is sliding
        /// </summary>
        public bool Sliding
        {
            get
            {
                return sliding;
            }
            set
            {
                sliding = value;
            }
        }

        /// <summary>
        /// Entering or leaving resets the cursor, so a split cursor shown over the grip does not
        /// persist elsewhere.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.Cursor = Cursors.Default;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.Cursor = Cursors.Default;
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Each case first switches the cursor between a split shape over the grip and the default
        /// elsewhere, assigning it only when it differs. Then, only while a drag is running, it
        /// recomputes the docked dimension from the pointer, clamped below by minPanelSize.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            //position everything and resize
            switch (this.Dock)
            {
                case DockStyle.None:
                    if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    break;
                case DockStyle.Fill:
                    if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    break;
                // The grip is the top 3 pixels and the top edge moves: height 200 with e.Y -20
                // gives 220, while e.Y 170 gives 30, which is raised to the default minimum of 50.
                case DockStyle.Bottom:
                    if (e.Y <= PADDING_WIDTH)
                    {
                        if (this.Cursor != Cursors.HSplit) this.Cursor = Cursors.HSplit;
                    }
                    else
                    {
                        if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    }
                    //resize
                    if (sizing) this.Height = Math.Max(this.Height - e.Y, minPanelSize);
                    break;
                // The grip is the bottom 3 pixels; the pointer's Y plus the strip width becomes
                // the new height, so e.Y 150 gives 153.
                case DockStyle.Top:
                    if (e.Y >= this.ClientSize.Height - PADDING_WIDTH)
                    {
                        if (this.Cursor != Cursors.HSplit) this.Cursor = Cursors.HSplit;
                    }
                    else
                    {
                        if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    }
                    //resize
                    if (sizing) this.Height = Math.Max(e.Y + PADDING_WIDTH, minPanelSize);
                    break;
                // The grip is the right-hand 3 pixels; width becomes e.X + 3, so dragging to e.X
                // 297 yields 300.
                case DockStyle.Left:
                    if (e.X >= this.ClientSize.Width - PADDING_WIDTH)
                    {
                        if (this.Cursor != Cursors.VSplit) this.Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    }
                    //resize
                    if (sizing) this.Width = Math.Max(e.X + PADDING_WIDTH, minPanelSize);
                    break;
                // The grip is the left-hand 3 pixels; width changes by minus e.X, so width 250
                // with e.X -30 gives 280.
                case DockStyle.Right:
                    if (e.X <= PADDING_WIDTH)
                    {
                        if (this.Cursor != Cursors.VSplit) this.Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;
                    }
                    //resize
                    if (sizing) this.Width = Math.Max(this.Width - e.X, minPanelSize);
                    break;
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Forces the header to repaint after every panel resize; the null check covers any resize
        /// raised before the constructor body has created the header.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            if (header != null) header.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release ends a drag, whichever edge it started on.
            if (sizing) sizing = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A drag starts only on a left press while none is running; Fill and None match no
            // case, so sizing stays false for them.
            if (e.Button == MouseButtons.Left && !sizing)
            {
                // Each case uses the same edge test as OnMouseMove, so a press counts only where
                // the split cursor is shown.
                switch (this.Dock)
                {
                    case DockStyle.Bottom:
                        sizing = (e.Y <= PADDING_WIDTH);
                        break;
                    case DockStyle.Top:
                        sizing = (e.Y >= this.ClientSize.Height - PADDING_WIDTH);
                        break;
                    case DockStyle.Left:
                        sizing = (e.X >= this.ClientSize.Width - PADDING_WIDTH);
                        break;
                    case DockStyle.Right:
                        sizing = (e.X <= PADDING_WIDTH);
                        break;
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// OnHeaderClick is raised before OnCloseButtonClick, so one close-button click fires both
        /// events in that order, each with the panel as sender.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            if (OnHeaderClick != null)
                OnHeaderClick(this);
            if (OnCloseButtonClick != null)
                OnCloseButtonClick(this);
        }

        /// <summary>
        /// Same ordering as the close button: OnHeaderClick first, then OnPinButtonClick.
        /// </summary>
        private void pinButton_Click(object sender, EventArgs e)
        {
            if (OnHeaderClick != null)
                OnHeaderClick(this);
            if (OnPinButtonClick != null)
                OnPinButtonClick(this);
        }

        /// <summary>
        /// Clicks on the header strip itself raise only OnHeaderClick; clicks on the panel body
        /// below the header raise no event here.
        /// </summary>
        private void header_Click(object sender, EventArgs e)
        {
            if (OnHeaderClick != null)
                OnHeaderClick(this);
        }

        /// <summary>
        /// On mouse activation the panel is marked active and listeners are notified before the
        /// base handles the message as usual; this class never sets Active back to false.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x21) // WM_MOUSEACTIVATE
            {
                Active = true;
                if (OnActivate != null)
                    OnActivate(this);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The setter acts only on a real change: it copies the state to both buttons and the
        /// header, each of which repaints itself, and then invalidates the panel.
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
                    if (pinButton != null) pinButton.Active = active;
                    if (closeButton != null) closeButton.Active = active;
                    if (header != null) header.Active = active;
                    this.Invalidate();
                }
            }
        }

        public AVDockPanelHeaderButton CloseButton
        {
            get
            {
                return closeButton;
            }
        }

        public AVDockPanelHeaderButton PinButton
        {
            get
            {
                return pinButton;
            }
        }

        public Color ActiveColor
        {
            get
            {
                return activeColor;
            }
            set
            {
                if (activeColor != value)
                {
                    activeColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactiveColor
        {
            get
            {
                return inactiveColor;
            }
            set
            {
                if (inactiveColor != value)
                {
                    inactiveColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ActiveTextColor
        {
            get
            {
                return activeTextColor;
            }
            set
            {
                if (activeTextColor != value)
                {
                    activeTextColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color InactiveTextColor
        {
            get
            {
                return inactiveTextColor;
            }
            set
            {
                if (inactiveTextColor != value)
                {
                    inactiveTextColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color HottrackColor
        {
            get
            {
                return hottrackColor;
            }
            set
            {
                if (hottrackColor != value)
                {
                    hottrackColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Text of the window.
        /// </summary>
        [
            Description("Text"),
            Browsable( true ),
            Category("Appearance")
        ]
        public override string Text
        {
            // Text is kept on the header, so reading or writing the panel's Text goes straight to
            // the caption the header draws.
            get
            {
                return header.Text;
            }
            set
            {
                header.Text = value;
            }
        }
    }    
}
