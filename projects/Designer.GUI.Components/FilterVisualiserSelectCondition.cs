/*
 * Draws a rounded condition chip with three text runs (a name, an operator symbol and an operator
 * value, each in its own colour), an optional image and an optional button strip at the right
 * edge. Each property setter that changes appearance calls Invalidate, and OnPaint redraws
 * everything from the fields. The mouse handlers keep the hovering, buttonHovering and dragging
 * flags, which OnPaint reads to choose the fill. A press over the button raises ButtonClick; any
 * other press raises Click and arms a drag, and the next mouse move raises BeginDrag and starts a
 * Move drag of the control itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using  System.Drawing.Drawing2D;

namespace Quaretix.ValleTra.Designer.GUI.Components {
    public class FilterVisualiserSelectCondition : Label {

        public event EventHandler ButtonClick;
        public event EventHandler BeginDrag;
        private Color frameColor = SystemColors.ControlDark;
        private Color backgroundColor = Color.White;
        private Color hoverColor = ControlPaint.LightLight(SystemColors.ControlLight);
        private Color dragColor = ControlPaint.Light(SystemColors.ControlLight);
        private Color buttonColor = Color.White;
        private Color buttonHoverColor = ControlPaint.LightLight(SystemColors.ControlLight);
        /// <summary>
        /// Used by both OnPaint and the OnMouseMove hit test, and also subtracted from the text
        /// area while the button is visible, so changing it moves the drawn button and its
        /// clickable area together.
        /// </summary>
        private int buttonWidth = 22;
        private bool hovering = false;
        private bool dragging = false;
        /// <summary>
        /// Set false by OnMouseDown and true by the first OnMouseMove afterwards, so DoDragDrop
        /// starts at most once per press.
        /// </summary>
        private bool dragStarted = false;
        /// <summary>
        /// Only OnMouseMove sets this, and only while buttonVisible is true; OnMouseDown reads it
        /// to decide whether a press is a button click or the start of a drag.
        /// </summary>
        private bool buttonHovering = false;
        private bool buttonVisible = true;
        /// <summary>
        /// Pixels added after each measured text run before the next run is drawn.
        /// </summary>
        private int spaceBetweenValues = 2;


        private Color friendlyNameColor = Color.Black;
        private Color operatorColor = Color.Red;
        private Color operatorValueColor = Color.Navy;



        private int id;
        private string friendlyName;
        private string operatorSymbol;
        private string operatorValue;
        /// <summary>
        /// A value of -1 means no image; OnPaint draws an image only when the index falls within
        /// imageList.Images.
        /// </summary>
        private int imageIndex = -1;
        private ImageList imageList = null;
        private bool selected = false;
        /// <summary>
        /// Fills both the body and the button while Selected is true; all text is then drawn in
        /// selectedFontColor instead of the per-run colours.
        /// </summary>
        private Color selectedColor = SystemColors.Highlight;
        private Color selectedFontColor = SystemColors.HighlightText;
        public FilterVisualiserSelectCondition()
            : base() {
            this.DoubleBuffered = true;
            // The transparent back colour lets the parent show through the corners that lie
            // outside the rounded shape.
            this.BackColor = Color.Transparent;
            this.Padding = new Padding(3, 2, 3, 2);
            this.AutoSize = false;
            this.AllowDrop = true;
            this.Height = 20;
            // Click is raised on the press (OnMouseDown), so the release raises none.
            this.SetStyle(ControlStyles.StandardClick, false);
        }

        [DefaultValue(false), Browsable(true)]
        public bool Selected {
            get {
                return selected;
            }
            set {
                if (selected != value) {
                    selected = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(-1), Browsable(true)]
        public int ImageIndex {
            get {
                return imageIndex;
            }
            set {
                // Unlike the other appearance setters, this one does not call Invalidate, so a new
                // index shows at the next repaint.
                imageIndex = value;
            }
        }

        [Browsable(false)]
        public ImageList ImageList {
            get {
                return imageList;
            }
            set {
                imageList = value;
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public Color FriendlyNameColor {
            get {
                return friendlyNameColor;
            }
            set {
                friendlyNameColor = value;
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public Color OperatorColor {
            get {
                return operatorColor;
            }
            set {
                operatorColor = value;
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public Color OperatorValueColor {
            get {
                return operatorValueColor;
            }
            set {
                operatorValueColor = value;
                this.Invalidate();
            }
        }


        [Browsable(false)]
        public int SpaceBetweenValues {
            get {
                return spaceBetweenValues;
            }
            set {
                spaceBetweenValues = value;
                this.Invalidate();
            }
        }

        [DefaultValue(true), Category("ButtonSettings")]
        public bool ButtonVisible {
            get {
                return buttonVisible;
            }
            set {
                buttonVisible = value;
                this.Invalidate();
            }
        }

        [DefaultValue(22), Category("ButtonSettings")]
        public int ButtonWidth {
            get {
                return buttonWidth;
            }
            set {
                buttonWidth = value;
                this.Invalidate();
            }
        }

        [Category("ButtonSettings")]
        public Color ButtonColor {
            get {
                return buttonColor;
            }
            set {
                buttonColor = value;
                this.Invalidate();
            }
        }

        [Category("ButtonSettings")]
        public Color ButtonHoverColor {
            get {
                return buttonHoverColor;
            }
            set {
                buttonHoverColor = value;
                this.Invalidate();
            }
        }

        public Color DragColor {
            get {
                return dragColor;
            }
            set {
                dragColor = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "ControlLight")]
        public Color HoverColor {
            get {
                return hoverColor;
            }
            set {
                hoverColor = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "White")]
        public Color BackgroundColor {
            get {
                return backgroundColor;
            }
            set {
                backgroundColor = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "ControlDark")]
        public Color FrameColor {
            get {
                return frameColor;
            }
            set {
                frameColor = value;
                this.Invalidate();
            }
        }


        [DefaultValue("")]
        public string OperatorValue {
            get {
                return operatorValue;
            }
            set {
                operatorValue = value;
                this.Invalidate();
            }
        }

        [DefaultValue("")]
        public string OperatorSymbol {
            get {
                return operatorSymbol;
            }
            set {
                operatorSymbol = value;
                this.Invalidate();
            }
        }

        [DefaultValue("")]
        public string FriendlyName {
            get {
                return friendlyName;
            }
            set {
                friendlyName = value;
                this.Invalidate();
            }
        }

        public int ID {
            get {
                return id;
            }
            // ID is never drawn, so the setter requests no repaint.
            set {
                id = value;
            }
        }

        /// <summary>
        /// The path is filled before it is outlined, so the frame is drawn on top of the fill.
        /// </summary>
        public void DrawRoundRectangle(Graphics g, Pen pen, Brush br, RectangleF rectangle, float radius) {
            GraphicsPath path = GetRoundedRect(rectangle, radius);
            g.FillPath(br, path);
            g.DrawPath(pen, path);
        }

        /// <summary>
        /// A radius of zero or less gives a plain rectangle, and a radius of at least half the
        /// shorter side gives a capsule. With the default Height of 20 and vertical padding of 2
        /// and 2, the body is 16 high; radius 8 is not below 16 / 2, so the body is drawn as a
        /// capsule.
        /// </summary>
        private GraphicsPath GetRoundedRect(RectangleF baseRect,
                float radius) {
            if (radius <= 0.0f) {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }

            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0) return GetCapsule(baseRect);
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            // The corner arcs run clockwise from the top-left corner: 180 to 270, then top-right,
            // bottom-right and bottom-left. AddArc joins consecutive arcs with straight segments,
            // which form the four edges.
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(arc, 180, 90);
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;

        }
        /// <summary>
        /// Picks the shape by comparing the sides: a wide rectangle gets semicircles on the left
        /// and right, a tall one gets them on the top and bottom, and a square becomes a circle. If
        /// any path call throws, the catch adds a full ellipse instead, and finally always closes
        /// the figure.
        /// </summary>
        private GraphicsPath GetCapsule(RectangleF baseRect) {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try {

                if (baseRect.Width > baseRect.Height) {
                    // Horizontal capsule 
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // The left cap sweeps 180 degrees from the bottom through the left to the top.
                    // The right cap then sweeps from the top down to the bottom, and the joining
                    // lines form the straight edges.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                } else if (baseRect.Width < baseRect.Height) {
                    // Vertical capsule 
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                } else {
                    // Circle 
                    path.AddEllipse(baseRect);
                }
            } catch {
                path.AddEllipse(baseRect);
            } finally {
                path.CloseFigure();
            }
            return path;
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            // The body rectangle is the client area inset by Padding. For a width of 150 and
            // padding of 3, 2, 3, 2, it runs from x 3 to x 147 and is 144 wide and 16 high.
            Rectangle rect = new Rectangle(Padding.Left, Padding.Top, ClientRectangle.Width - Padding.Left - Padding.Right, ClientRectangle.Height - Padding.Bottom - Padding.Top);
            // The button is right-aligned inside the padding and uses the body's height; with
            // width 150 it starts at x = 150 - 3 - 22 = 125.
            Rectangle buttonRect = new Rectangle(ClientRectangle.Width - Padding.Right - buttonWidth, Padding.Top, buttonWidth, ClientRectangle.Height - Padding.Bottom - Padding.Top);

            // Selected takes priority over dragging and hovering. A dragging or hovering chip gets
            // a vertical gradient that runs from dragColor (while dragging) or hoverColor down to
            // BackgroundColor.
            if (selected) {
                using (SolidBrush brush = new SolidBrush(selectedColor))
                using (Pen pen = new Pen(frameColor)) {
                    DrawRoundRectangle(e.Graphics, pen, brush, rect, 8);
                }
            } else if (!(dragging || hovering)) {
                using (SolidBrush brush = new SolidBrush(BackgroundColor))
                using (Pen pen = new Pen(frameColor)) {
                    DrawRoundRectangle(e.Graphics, pen, brush, rect, 8);
                }
            } else {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, dragging ? dragColor : hoverColor, BackgroundColor, LinearGradientMode.Vertical))
                using (Pen pen = new Pen(frameColor)) {
                    DrawRoundRectangle(e.Graphics, pen, brush, rect, 8);
                }
            }
            int step = 0;
            // The text area is inset by 5 pixels horizontally and 2 vertically, less the button
            // width when the button is visible; with a body width of 144 that leaves 144 - 10 - 22
            // = 112.
            Rectangle stringRect = new Rectangle(rect.X + 5, rect.Y + 2, rect.Width - 10 - (buttonVisible ? buttonWidth : 0), rect.Height - 4);

            using (Font f = new Font(Font, FontStyle.Bold))
            using (StringFormat sf = new StringFormat()) {
                // The image is drawn at its own size and centred vertically, but the text always
                // moves right by a fixed 16 pixels whatever ImageSize is.
                if (imageIndex >= 0 && imageList != null && imageList.Images.Count - 1 >= imageIndex) {
                    e.Graphics.DrawImage(imageList.Images[imageIndex], rect.Left + 5, rect.Y + (rect.Height - imageList.ImageSize.Height) / 2);
                    stringRect.X += 16;
                    stringRect.Width -= 16;
                }

                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                // NoWrap keeps each run on one line, and trimming puts an ellipsis on a run that
                // does not fit the shrinking rectangle.
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                e.Graphics.DrawString(friendlyName, Font, new SolidBrush(selected ? selectedFontColor : friendlyNameColor), stringRect, sf);

                // The next run starts after this run's measured width plus the spacing, and
                // Convert.ToInt32 rounds the float result. A measured width of 40.6 with spacing 2
                // gives 42.6, so the next run moves 43 pixels right and the text area becomes 43
                // pixels narrower.
                step = Convert.ToInt32(e.Graphics.MeasureString(friendlyName, Font).Width + spaceBetweenValues);
                stringRect.X += step;
                stringRect.Width -= step;

                e.Graphics.DrawString(operatorSymbol, Font, new SolidBrush(selected ? selectedFontColor : operatorColor), stringRect, sf);

                step = Convert.ToInt32(e.Graphics.MeasureString(operatorSymbol, f).Width + spaceBetweenValues);
                stringRect.X += step;
                stringRect.Width -= step;
                // Only the operator value is drawn in the bold copy of the font; the name and the
                // symbol use the control's Font.
                e.Graphics.DrawString(operatorValue, f, new SolidBrush(selected ? selectedFontColor : operatorValueColor), stringRect, sf);
            }

            if (buttonVisible) {
                // The button fill uses selectedColor while selected, buttonHoverColor while the
                // pointer is over the button, and buttonColor otherwise.
                using (SolidBrush brush = new SolidBrush(selected ? selectedColor : (buttonHovering ? buttonHoverColor : buttonColor))) {
                    DrawRoundRectangle(e.Graphics, new Pen(frameColor), brush, buttonRect, 8);
                    using (Font f = new Font("Wingdings 2", 9, FontStyle.Bold))
                    using (StringFormat sf = new StringFormat()) {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        // The glyph's rectangle is shifted down one pixel before the glyph is
                        // centred in it.
                        buttonRect.Y += 1;

                        // The glyph is drawn in HighlightText while the chip is selected and in
                        // ControlText otherwise.
                        e.Graphics.DrawString(System.Text.Encoding.UTF7.GetString(new byte[] { 0xCF }), f, selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText, buttonRect, sf);
                    }

                }
            }

        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            hovering = true;
            this.Invalidate();
        }

        /// <summary>
        /// Both hover flags are cleared here, because OnMouseMove no longer runs once the pointer
        /// has left the control.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            hovering = false;
            buttonHovering = false;
            this.Invalidate();
        }

        /// <summary>
        /// Any mouse button goes through this path. The base handler, and so the MouseDown event,
        /// runs only when a press arrives while dragging is already set.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            if (buttonHovering) {
                if (ButtonClick != null) ButtonClick(this, new EventArgs());
            } else if (!dragging) {
                dragging = true;
                dragStarted = false;
                this.Invalidate();
                // Click is raised on the press, because the constructor turned off StandardClick.
                this.OnClick(e);
            } else base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (buttonVisible) {
                // The hit area is the painted button rectangle shrunk by 2 pixels on each side; a
                // 22 by 16 button responds to an 18 by 12 area.
                Rectangle rect = new Rectangle(ClientRectangle.Width - Padding.Right - buttonWidth, Padding.Top, buttonWidth, ClientRectangle.Height - Padding.Bottom - Padding.Top);
                rect.Inflate(-2, -2);
                if (rect.Contains(e.X, e.Y)) {
                    // Invalidate is called only when the flag changes, so ordinary movement does
                    // not repaint the control.
                    if (!buttonHovering) {
                        buttonHovering = true;
                        this.Invalidate();
                    }
                } else {
                    if (buttonHovering) {
                        buttonHovering = false;
                        this.Invalidate();
                    }
                }
            }
            // The first move after a press starts the drag. DoDragDrop does not return until the
            // drag ends, and it carries this control itself as the data with a Move effect.
            if (dragging && !dragStarted) {
                dragStarted = true;
                if (BeginDrag != null) BeginDrag(this, new EventArgs());
                DoDragDrop(this, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Because AllowDrop is set, the chip is also a drop target; the dragging flag doubles as
        /// the drag-over highlight and is cleared when a drag leaves it.
        /// </summary>
        protected override void OnDragLeave(EventArgs e) {
            base.OnDragLeave(e);
            dragging = false;
            this.Invalidate();
        }

        protected override void OnDragOver(System.Windows.Forms.DragEventArgs drgevent) {
            // The effect is set to Move before the base call, so DragOver handlers see Move and
            // can still change it.
            drgevent.Effect = DragDropEffects.Move;
            base.OnDragOver(drgevent);
            dragging = true;
            this.Invalidate();
        }

        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent) {
            base.OnDragDrop(drgevent);
            dragging = false;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            // Releasing the button ends the drag highlight started in OnMouseDown, and the control
            // repaints only if the flag was set.
            if (dragging) {
                dragging = false;
                this.Invalidate();
            }

        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // Every painted rectangle is derived from ClientRectangle, so a size change needs a
            // full repaint.
            this.Invalidate();
        }
    }
}
