/*
 * A WinForms panel that paints itself as a rounded card with a header strip, showing an optional
 * image, an operator symbol and a name, and an optional small button at the right end of the
 * header. Mouse handlers track hover over the whole panel and over the button area. A press either
 * raises ButtonClick or enters a dragging state, and the first mouse move in that state raises
 * BeginDrag and starts DoDragDrop with the panel itself. Drag-over events from other sources set
 * the same flag, so a drop target is highlighted too. On each resize, the height below the header
 * is shared among child controls.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

#endregion

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class FilterVisualiserSelectConditionNode : Panel
    {
        /// <summary>
        /// Stored and returned through ID only; painting and layout never read it.
        /// </summary>
        private int id;
        private string friendlyName;
        private string operatorSymbol;
        private Color frameColor = SystemColors.ControlDark;
        private Color backgroundColor = Color.White;
        private Color hoverColor = Color.White;
        private Color dragColor = ControlPaint.LightLight(SystemColors.ControlLight);
        private Color buttonColor = ControlPaint.LightLight(SystemColors.ControlLight);
        private Color buttonHoverColor = SystemColors.ButtonHighlight;
        private ImageList imageList;
        private Color headerColor = Color.White;
        private Color headerEndColor = ControlPaint.LightLight(SystemColors.ControlLight);
        private Color hoverHeaderColor = ControlPaint.LightLight(SystemColors.ControlLight);
        private Color hoverHeaderEndColor = Color.White;
        /// <summary>
        /// Pixel height of the header strip, used by painting, the button hit test and child
        /// sizing.
        /// </summary>
        private int headerHeight;
        /// <summary>
        /// When true, painting uses selectedColor and selectedFontColor in place of every hover,
        /// drag and header colour.
        /// </summary>
        private bool selected = false;
        private Color selectedColor = SystemColors.Highlight;
        private Color selectedFontColor = SystemColors.HighlightText;
        /// <summary>
        /// Inner drawing margin used by painting and hit testing. It is separate from the inherited
        /// Padding property, which the HeaderHeight setter derives from it.
        /// </summary>
        private Padding padding;
        private int buttonWidth = 22;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave; it picks the gradient colours for the
        /// body and header.
        /// </summary>
        private bool hovering = false;
        /// <summary>
        /// Set on a press or while something is dragged over the panel, and cleared on mouse up,
        /// drag leave or drop.
        /// </summary>
        private bool dragging = false;
        /// <summary>
        /// Makes sure a single press starts at most one BeginDrag and DoDragDrop, however many
        /// mouse moves follow.
        /// </summary>
        private bool dragStarted = false;
        /// <summary>
        /// True while the pointer is inside the button hit rectangle computed in OnMouseMove;
        /// OnMouseDown reads it to choose between a button click and a drag.
        /// </summary>
        private bool buttonHovering = false;
        private bool buttonVisible = true;
        private int spaceBetweenValues = 10;
        private Color friendlyNameColor = Color.Black;
        private Color operatorColor = Color.Red;
        private Color operatorValueColor = Color.Navy;
        /// <summary>
        /// -1 means no image; painting also skips any index past the end of the image list.
        /// </summary>
        private int imageIndex = -1;

        #region Constructors

        /// <summary>
        /// padding is assigned before HeaderHeight because that setter reads it: with 3 on each
        /// side and header 17, Padding becomes (6, 23, 6, 6).
        /// </summary>
        public FilterVisualiserSelectConditionNode()
        {
            // Every Invalidate repaints the whole card, so double buffering keeps these frequent
            // repaints from flickering.
            DoubleBuffered = true;
            BackColor = Color.Transparent;
            padding = new Padding(3, 3, 3, 3);
            AutoSize = false;
            // Needed so that another node dragged over this one raises OnDragOver and OnDragDrop
            // here.
            AllowDrop = true;
            Height = 200;
            HeaderHeight = 17;
            // Click is raised on the press (OnMouseDown), so the release raises none.
            SetStyle(ControlStyles.StandardClick, false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Repaints only when the value really changes.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    Invalidate();
                }
            }
        }

        public Color HoverHeaderColor
        {
            get { return hoverHeaderColor; }
            set
            {
                hoverHeaderColor = value;
                Invalidate();
            }
        }

        public Color HoverHeaderEndColor
        {
            get { return hoverHeaderEndColor; }
            set
            {
                hoverHeaderEndColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// This setter does not call Invalidate, so a new value appears at the next repaint caused
        /// by something else.
        /// </summary>
        public Color HeaderEndColor
        {
            get { return headerEndColor; }
            set { headerEndColor = value; }
        }

        public Color HeaderColor
        {
            get { return headerColor; }
            set
            {
                headerColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Like HeaderEndColor, this takes effect at the next repaint because the setter does not
        /// invalidate.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Besides storing the height, the setter doubles each side of the inner margin and adds
        /// the header height to the top of Padding. Docked child controls are then laid out below
        /// the header strip.
        /// </summary>
        public int HeaderHeight
        {
            get { return headerHeight; }
            set
            {
                headerHeight = value;
                Padding = new Padding(padding.Left*2, padding.Top*2 + headerHeight, padding.Right*2, padding.Bottom*2);
            }
        }

        public Color FriendlyNameColor
        {
            get { return friendlyNameColor; }
            set
            {
                friendlyNameColor = value;
                Invalidate();
            }
        }

        public Color OperatorColor
        {
            get { return operatorColor; }
            set
            {
                operatorColor = value;
                Invalidate();
            }
        }

        public Color OperatorValueColor
        {
            get { return operatorValueColor; }
            set
            {
                operatorValueColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Pixel gap added after the measured width of the operator symbol, before the name starts.
        /// </summary>
        public int SpaceBetweenValues
        {
            get { return spaceBetweenValues; }
            set
            {
                spaceBetweenValues = value;
                Invalidate();
            }
        }

        public bool ButtonVisible
        {
            get { return buttonVisible; }
            set
            {
                buttonVisible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Used both for painting the button and for its hit rectangle in OnMouseMove.
        /// </summary>
        public int ButtonWidth
        {
            get { return buttonWidth; }
            set
            {
                buttonWidth = value;
                Invalidate();
            }
        }

        public Color ButtonColor
        {
            get { return buttonColor; }
            set
            {
                buttonColor = value;
                Invalidate();
            }
        }

        public Color ButtonHoverColor
        {
            get { return buttonHoverColor; }
            set
            {
                buttonHoverColor = value;
                Invalidate();
            }
        }

        public Color DragColor
        {
            get { return dragColor; }
            set
            {
                dragColor = value;
                Invalidate();
            }
        }

        public Color HoverColor
        {
            get { return hoverColor; }
            set
            {
                hoverColor = value;
                Invalidate();
            }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                Invalidate();
            }
        }

        public Color FrameColor
        {
            get { return frameColor; }
            set
            {
                frameColor = value;
                Invalidate();
            }
        }

        public string OperatorSymbol
        {
            get { return operatorSymbol; }
            set
            {
                operatorSymbol = value;
                Invalidate();
            }
        }

        public string FriendlyName
        {
            get { return friendlyName; }
            set
            {
                friendlyName = value;
                Invalidate();
            }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from OnMouseDown when the pointer is over the button area; the press then starts
        /// no drag.
        /// </summary>
        public event EventHandler ButtonClick;
        /// <summary>
        /// Raised once per press, just before DoDragDrop, so handlers can prepare before the drag
        /// loop runs.
        /// </summary>
        public event EventHandler BeginDrag;

        #endregion

        #region Private methods

        /// <summary>
        /// Fills first and outlines second, so the frame line lies on top of the fill.
        /// </summary>
        public void DrawRoundRectangle(Graphics g, Pen pen, Brush br, RectangleF rectangle, float radius)
        {
            GraphicsPath p = GetRoundedRect(rectangle, radius);
            g.FillPath(br, p);
            g.DrawPath(pen, p);
        }

        /// <summary>
        /// Picks one of three shapes: a plain rectangle for radius 0 or less, a capsule when the
        /// radius reaches half the shorter side, and corner arcs otherwise. With radius 8, a 100×17
        /// header gives 8 &lt; 8.5, so the corners are arcs, while a header 16 high gives 8 ≥ 8 and
        /// becomes a capsule.
        /// </summary>
        private GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            if (radius <= 0.0F)
            {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }
            else if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
                return GetCapsule(baseRect);
            else
            {
                // A square of the diameter is moved clockwise through the corners: top-left
                // starting at 180°, top-right at 270°, bottom-right at 0° and bottom-left at 90°,
                // each sweeping 90°. GraphicsPath joins consecutive arcs with straight edges.
                float diameter = radius*2.0F;
                SizeF sizeF = new SizeF(diameter, diameter);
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
        }

        /// <summary>
        /// Builds a shape with round ends whose diameter equals the shorter side. Wide rectangles
        /// get left and right half circles, tall ones get top and bottom half circles, and squares
        /// get a circle. If adding the arcs throws, the catch adds an ellipse over the same
        /// rectangle, and the figure is closed in either case.
        /// </summary>
        private GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // return horizontal capsule
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // return vertical capsule
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else // circle
                {
                    path.AddEllipse(baseRect);
                }
            }
            catch
            {
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }

        #endregion

        #region Drawing and events

        /// <summary>
        /// Paints in layers: the body, then the header over its top, then the image and texts, then
        /// the button. Later layers cover earlier ones. All rectangles start inside the padding
        /// field.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Make a few rectangles
            Rectangle baseRect = new Rectangle(padding.Left, padding.Top,
                ClientRectangle.Width - padding.Left - padding.Right, ClientRectangle.Height - padding.Bottom - padding.Top);
            // The header has the body's top-left corner and width, and the stored header height.
            Rectangle headerRect = new Rectangle(padding.Left, padding.Top,
                ClientRectangle.Width - padding.Left - padding.Right, headerHeight);
            // The button is flush with the right inner edge and as tall as the header. OnMouseMove
            // rebuilds this same rectangle for hit testing, so the two must stay in step.
            Rectangle buttonRect = new Rectangle(ClientRectangle.Width - padding.Right - buttonWidth, padding.Top,
                                                 buttonWidth, headerHeight);

            // Draw main rect
            if (selected)
                using (SolidBrush brush = new SolidBrush(selectedColor))
                    using (Pen pen = new Pen(frameColor))
                        DrawRoundRectangle(e.Graphics, pen, brush, baseRect, 8);
            else if (!hovering && !dragging)
                using (SolidBrush brush = new SolidBrush(backgroundColor))
                    using (Pen pen = new Pen(frameColor))
                        DrawRoundRectangle(e.Graphics, pen, brush, baseRect, 8);
            else
                using (LinearGradientBrush brush = new LinearGradientBrush(baseRect,
                    dragging ? dragColor : hoverColor,
                    backgroundColor, LinearGradientMode.Vertical))
                    using (Pen pen = new Pen(frameColor))
                        DrawRoundRectangle(e.Graphics, pen, brush, baseRect, 8);

            // Draw header rect
            using (Pen pen = new Pen(frameColor))
            {
                // A selected header is filled flat with the selection colour. Otherwise it gets a
                // vertical gradient whose two colours switch to the hover pair while the pointer
                // is over the panel.
                if (selected)
                    using (SolidBrush brush = new SolidBrush(selectedColor))
                        using (Pen pen2 = new Pen(frameColor))
                            DrawRoundRectangle(e.Graphics, pen2, brush, headerRect, 8);
                else
                    using (LinearGradientBrush brush = new LinearGradientBrush(headerRect,
                        hovering ? hoverHeaderColor : headerColor,
                        hovering ? hoverHeaderEndColor : headerEndColor, LinearGradientMode.Vertical))
                        DrawRoundRectangle(e.Graphics, pen, brush, headerRect, 8);

                // The image is drawn only for an index inside the list. It sits 5 px from the left
                // and is centred vertically by the list's image height. The text then shifts 16 px
                // right whatever the image width is.
                if (imageIndex >= 0 && imageList != null && imageList.Images.Count - 1 >= imageIndex)
                {
                    e.Graphics.DrawImage(imageList.Images[imageIndex], headerRect.Left + 5,
                                         headerRect.Y + (headerRect.Height - imageList.ImageSize.Height)/2);
                    headerRect.X += 16;
                    headerRect.Width -= 16;
                }

                int operatorScreenWidth = 0;
                // The text box is inset 5 px at each side and 2 px at top and bottom, and it also
                // gives up the button width when the button is shown.
                Rectangle realSize = new Rectangle(headerRect.X + 5, headerRect.Y + 2,
                                                   headerRect.Width - 10 - (buttonVisible ? buttonWidth : 0),
                                                   headerRect.Height - 4);
                using (Font operatorFont = new Font(Font, FontStyle.Bold))
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        format.FormatFlags = StringFormatFlags.NoWrap;

                        // The symbol is drawn in bold with the friendlyNameColor brush, and the
                        // name below uses the operatorColor brush; selection replaces both with
                        // selectedFontColor.
                        e.Graphics.DrawString(operatorSymbol, operatorFont,
                                              new SolidBrush(selected ? selectedFontColor : friendlyNameColor),
                                              realSize, format);
                        // The measured symbol width plus the gap moves the name's box right. For
                        // example, 12.4 px + 10 = 22.4 rounds to 22, so the name starts 22 px
                        // further right and its width shrinks by the same amount.
                        operatorScreenWidth =
                            Convert.ToInt32(e.Graphics.MeasureString(operatorSymbol, operatorFont).Width + spaceBetweenValues);
                        realSize.X += operatorScreenWidth;
                        realSize.Width -= operatorScreenWidth;

                        e.Graphics.DrawString(friendlyName, Font,
                                              new SolidBrush(selected ? selectedFontColor : operatorColor),
                                              realSize, format);
                    }
            }

            // Draw button
            if (buttonVisible)
                using (SolidBrush brush = new SolidBrush(selected ? selectedColor : (buttonHovering ? buttonHoverColor : buttonColor)))
                {
                    // With the default 22×17 button, radius 8 is below 8.5, so the button gets
                    // rounded corners rather than a capsule.
                    DrawRoundRectangle(e.Graphics, new Pen(frameColor), brush, buttonRect, 8);
                    using (Font fontWingDings = new Font("Wingdings 2", 9, FontStyle.Bold))
                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            // Moves the glyph's layout box one pixel down before it is centred in
                            // the button.
                            buttonRect.Y += 1;
                            e.Graphics.DrawString(Encoding.UTF7.GetString(new byte[] {207}), fontWingDings,
                                                  selected
                                                      ? SystemBrushes.HighlightText
                                                      : SystemBrushes.ControlText, buttonRect, format);
                        }
                }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Only the panel-wide hover flag is set here; the button flag waits for a mouse move
            // inside the button area.
            hovering = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Both flags are cleared because no further mouse moves arrive after the pointer
            // leaves, so OnMouseMove could not reset buttonHovering.
            hovering = false;
            buttonHovering = false;
            Invalidate();
        }

        /// <summary>
        /// A button press raises only ButtonClick. Any other press while not dragging enters the
        /// drag state and raises Click directly, since standard clicks are turned off. It also
        /// resets dragStarted so the next move can begin a drag. In these two cases
        /// base.OnMouseDown is not called, so MouseDown subscribers are not notified.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (buttonHovering)
            {
                if (ButtonClick != null)
                    ButtonClick(this, new EventArgs());
            }
            else if (!dragging)
            {
                dragging = true;
                Invalidate();
                OnClick(e);
                dragStarted = false;
            }
            else
                base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (buttonVisible)
            {
                // The hit area is the painted button shrunk by 2 px on each side, so the pointer
                // must be well inside before the hover colour shows.
                Rectangle buttonRect = new Rectangle(ClientRectangle.Width - padding.Right - buttonWidth, padding.Top,
                                                     buttonWidth, headerHeight);
                buttonRect.Inflate(-2, -2);
                if (buttonRect.Contains(e.X, e.Y))
                {
                    // Repaints only when the hover state flips, not on every move.
                    if (!buttonHovering)
                    {
                        buttonHovering = true;
                        Invalidate();
                    }
                }
                else if (buttonHovering)
                {
                    buttonHovering = false;
                    Invalidate();
                }
            }

            if (dragging)
            {
                // DoDragDrop runs a modal drag loop and returns when the drag ends, so BeginDrag
                // fires before it and dragStarted blocks any restart from later moves.
                if (!dragStarted)
                {
                    dragStarted = true;
                    if (BeginDrag != null)
                        BeginDrag(this, new EventArgs());
                    DoDragDrop(this, DragDropEffects.Move);
                }
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Removes the target highlight once a dragged item leaves this panel.
            dragging = false;
            Invalidate();
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Accepts any dragged data as a move and sets dragging so the body is painted with the
            // drag gradient. It repaints on every drag-over event.
            drgevent.Effect = DragDropEffects.Move;
            base.OnDragOver(drgevent);
            dragging = true;
            Invalidate();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // The drop ends the highlight after base.OnDragDrop has raised DragDrop for handlers.
            dragging = false;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends a drag state that began with a press, such as one released without moving.
            if (dragging)
            {
                dragging = false;
                Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
            // Child heights are recomputed after the base resize so they follow the new panel
            // height.
            CalculateClientSize();
        }

        private void CalculateClientSize()
        {
            if (Controls.Count > 0)
            {
                // Integer division of the space below the header by every child, including ones
                // skipped below. For example, Height 200, top 3, bottom 3 and header 17 leave 177,
                // so two children get 88 each.
                int height = (Height - padding.Top - padding.Bottom - headerHeight)/Controls.Count;
                foreach (Control control in Controls)
                {
                    // Fill-docked children and FilterVisualiserSelectCondition children keep their
                    // own height but still count in the divisor.
                    if (control.Dock != DockStyle.Fill && !(control is FilterVisualiserSelectCondition))
                        control.Height = height;
                }
            }
        }

        #endregion
    }
}
