/*
 * Shows a scrollable list of named properties as a three-column table: caption, editor and an
 * optional "…" button. Each Add method creates an item, appends it to Items and places its label,
 * editor and button in the row whose index equals the item's list position, storing that index in
 * each control's Tag. Change handlers read Tag to find the item, copy the editor's value into it
 * and raise ValueChanged with the row index; the button and combo formatting report their row the
 * same way through ButtonClick and ComboBoxFormat. Rows are only appended one at a time or all
 * cleared by DeleteItems, which keeps Tags equal to list positions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public partial class AVPropertyGrid : Panel
    {
        /// <summary>
        /// Lets a subscriber change how a combo row's entries are displayed; rowIndex tells which
        /// row's combo is being formatted.
        /// </summary>
        public delegate void OnComboBoxFormat(Object sender, int rowIndex, ListControlConvertEventArgs e);
        public event OnComboBoxFormat ComboBoxFormat;

        /// <summary>
        /// Raised with the row index when that row's "…" button is clicked; the grid takes no other
        /// action on the click.
        /// </summary>
        public delegate void OnButtonClick(Object sender, int rowIndex);
        public event OnButtonClick ButtonClick;

        /// <summary>
        /// Created in the constructor as the double-buffered subclass; its three columns hold
        /// caption, editor and button.
        /// </summary>
        TableLayoutPanel tableLayoutPanel;

        /// <summary>
        /// A position in this list is both the row number in the table and the value kept in that
        /// row's control Tags, so removing or reordering entries through Items would leave Tags
        /// pointing at the wrong rows.
        /// </summary>
        List<IPropertyItem> items;

        /// <summary>
        /// Pixel height given to every row; the table's total height is this value times the row
        /// count.
        /// </summary>
        int itemHeight = 24;

        /// <summary>
        /// Row 0 and the other even rows are shaded with evenBackColor, odd rows with oddBackColor;
        /// both fade to the window color across the caption cell.
        /// </summary>
        Color oddBackColor = SystemColors.ControlLight;
        Color evenBackColor = ControlPaint.LightLight(SystemColors.ControlLight);
        Color gridColor = SystemColors.ControlDarkDark;

        /// <summary>
        /// Background given to an enabled editor while it has focus, applied in Component_Enter.
        /// </summary>
        Color focusedColor = SystemColors.Info;

        /// <summary>
        /// Contructor
        /// </summary>
        public AVPropertyGrid()
        {
            // AutoScroll lets the panel scroll once the table docked at its top grows taller than
            // the visible area.
            AutoScroll = true;
            BackColor = SystemColors.Window;

            // The outer panel paints only in WM_PAINT and double-buffers, while the table carries
            // its own double buffering.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);    

            tableLayoutPanel = new DBTableLayoutPanel();
            tableLayoutPanel.Dock = DockStyle.Top;
            tableLayoutPanel.ColumnCount = 3;
            // The two 50% columns share the width left after the fixed 22-pixel button column; on
            // a 322-pixel-wide grid, caption and editor get about 150 pixels each.
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22));

            // Backgrounds and grid lines for every cell are drawn by this handler.
            tableLayoutPanel.CellPaint += new TableLayoutCellPaintEventHandler(tableLayoutPanel_CellPaint);

            Controls.Add(tableLayoutPanel);

            // Created once and kept for the grid's lifetime; the paint handler and all Add methods
            // read items.Count to find the last row.
            items = new List<IPropertyItem>();
        }

        /// <summary>
        /// Paints one cell: a background chosen by row parity and column, then its share of the
        /// grid lines. The caption cell draws its left and top edges, the other cells draw their
        /// top edge, the button column also draws its right edge, and the row at items.Count - 1
        /// adds a bottom edge, so together the cells outline the whole table without drawing a
        /// shared edge twice. With 3 items, rows 0 and 2 use evenBackColor, row 1 uses
        /// oddBackColor, and only row 2 gets the bottom line.
        /// </summary>
        void tableLayoutPanel_CellPaint(Object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Row % 2 == 0) // even
            {
                if (e.Column == 0)
                {
                    // Angle 0 makes the gradient run horizontally, from the row color at the
                    // caption's left edge to the window color at its right edge.
                    using (LinearGradientBrush lgb = new LinearGradientBrush(e.CellBounds, evenBackColor, SystemColors.Window, 0.0f))
                    {
                        e.Graphics.FillRectangle(lgb, e.CellBounds);
                    }
                }
                else
                {
                    // Editor and button cells get a plain window background whatever the row
                    // parity.
                    using (SolidBrush lgb = new SolidBrush(SystemColors.Window))
                    {
                        e.Graphics.FillRectangle(lgb, e.CellBounds);
                    }
                }
            }
            else // odd
            {
                if (e.Column == 0)
                {
                    using (LinearGradientBrush lgb = new LinearGradientBrush(e.CellBounds, oddBackColor, SystemColors.Window, 0.0f))
                    {
                        e.Graphics.FillRectangle(lgb, e.CellBounds);
                    }
                }
                else
                {
                    using (SolidBrush lgb = new SolidBrush(SystemColors.Window))
                    {
                        e.Graphics.FillRectangle(lgb, e.CellBounds);
                    }
                }
            }


            if (e.Column == 0)
            {
                using (Pen p = new Pen(gridColor))
                {
                    // Left edge from bottom to top, then the top edge across the cell.
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Y + e.CellBounds.Height, e.CellBounds.X, e.CellBounds.Y);
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.X + e.CellBounds.Width, e.CellBounds.Y);

                    if (e.Row == (items.Count - 1))
                    {
                        // The bottom edge is drawn one pixel inside the cell (Height - 1) so it
                        // falls within the painted bounds.
                        e.Graphics.DrawLine(p, e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height - 1, e.CellBounds.X, e.CellBounds.Y + e.CellBounds.Height - 1);
                    }
                }
            }
            else
            {
                using (Pen p = new Pen(gridColor))
                {
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.X + e.CellBounds.Width, e.CellBounds.Y);
                    // The right edge is drawn only for the last column, at Width - 1, so it stays
                    // inside the cell.
                    if (e.Column == 2) e.Graphics.DrawLine(p, e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y, e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height);

                    // Same closing bottom line as for the caption cell; with no items, Count - 1
                    // is -1 and no row matches.
                    if (e.Row == (items.Count - 1))
                    {
                        e.Graphics.DrawLine(p, e.CellBounds.X + e.CellBounds.Width - 1, e.CellBounds.Y + e.CellBounds.Height - 1, e.CellBounds.X, e.CellBounds.Y + e.CellBounds.Height - 1);
                    }
                }
            }
        }

        /// <summary>
        /// List of property items
        /// </summary>
        public List<IPropertyItem> Items
        {
            // Returns the live list itself. Rows are meant to be added through the Add methods,
            // which also create the labels, editors and Tags.
            get { return items; }
        }

        /// <summary>
        /// Row height
        /// </summary>
        public int ItemHeight
        {
            get { return itemHeight; }
            set 
            {
                // Applies the new height to every existing row at once; for example, 5 rows at 30
                // pixels make the table 150 pixels tall.
                itemHeight = value;
                UpdateRowStyles();
            }
        }

        /// <summary>
        /// Odd litle color
        /// </summary>
        public Color OddBackColor
        {
            set 
            {
                // A repaint is requested only when the color actually changes, so redundant
                // assignments cost nothing; the other color setters follow the same pattern.
                if (oddBackColor != value)
                {
                    oddBackColor = value;
                    Invalidate(); 
                }
            }
            get { return oddBackColor; }
        }

        /// <summary>
        /// Even little color
        /// </summary>
        public Color EvenBackColor
        {
            set
            {
                if (evenBackColor != value)
                {
                    evenBackColor = value;
                    Invalidate();
                }
            }
            get { return evenBackColor; }
        }

        /// <summary>
        /// Color of grid
        /// </summary>
        public Color GridColor
        {
            set
            {
                if (gridColor != value)
                {
                    gridColor = value;
                    Invalidate();
                }
            }
            get { return gridColor; }
        }

        /// <summary>
        /// Color of TextBox, ComboBox and Datetimepicker
        /// </summary>
        public Color FocusedColor
        {
            set
            {
                if (focusedColor != value)
                {
                    focusedColor = value;
                    Invalidate();
                }
            }
            get { return focusedColor; }
        }

        /// <summary>
        /// Brings the table's row count, total height and row styles into line with the items list;
        /// every Add method and the ItemHeight setter call it after rows change.
        /// </summary>
        void UpdateRowStyles()
        {
            SuspendLayout();

            try
            {
                // RowCount follows items.Count, so this must run after the new item has been added
                // to the list.
                tableLayoutPanel.RowCount = items.Count;
                // The table is docked to the top rather than filling the panel, so it needs an
                // explicit height; 4 rows at 24 pixels give 96 pixels.
                tableLayoutPanel.Height = itemHeight * items.Count;

                // Every RowStyle, including those added for earlier rows, is forced to an absolute
                // itemHeight, so rows never stretch or shrink with the panel.
                foreach (RowStyle style in tableLayoutPanel.RowStyles)
                {
                    style.SizeType = SizeType.Absolute;
                    style.Height = itemHeight;
                }
            }
            finally
            {
                // Placed in finally so that layout resumes even if one of the setters above
                // throws.
                ResumeLayout();
            }
        }

        /// <summary>
        /// Delete all items
        /// </summary>
        public void DeleteItems()
        {
            // Clears the data and the hosted controls together, so rows added afterwards start
            // again at index 0 with matching Tags.
            items.Clear();
            tableLayoutPanel.Controls.Clear();
            tableLayoutPanel.RowCount = 0;
            tableLayoutPanel.Height = 0;
        }

        /// <summary>
        /// This method create a single button for opening (for example) object selector
        /// </summary>
        /// <returns></returns>
        Button CreateButton()
        {
            // Builds the "…" button for the row just appended. It must be called after items.Add
            // because the row index comes from items.Count - 1.
            Button btn = new Button();
            btn.Text = "…";
            btn.Dock = DockStyle.Fill;
            btn.Margin = new Padding(1, 4, 2, 3);
            btn.BackColor = SystemColors.ButtonFace;
            btn.Click += new EventHandler(btn_Click);
            // Tag carries the row index that btn_Click reports through ButtonClick.
            btn.Tag = items.Count - 1;

            tableLayoutPanel.Controls.Add(btn, 2, items.Count - 1);

            return btn;
        }

        /// <summary>
        /// This method create a caption
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        Label CreateLabel(string caption)
        {
            // Builds the caption for the newest row; like CreateButton, it relies on the item
            // already being in the list.
            Label txt = new Label();
            tableLayoutPanel.Controls.Add(txt, 0, items.Count - 1);
            txt.Dock = DockStyle.Fill;
            txt.BackColor = Color.Transparent;
            txt.TextAlign = ContentAlignment.MiddleLeft;
            txt.AutoSize = false;
            txt.Tag = items.Count - 1;
            // Tabs become three spaces so indented names keep their indent: "\tWidth" shows as "
            // Width". With AutoSize off and AutoEllipsis on, a long caption is cut with an
            // ellipsis instead of widening the column.
            txt.Text = caption.Replace("\t", "   ");
            txt.AutoEllipsis = true;
            txt.Click += new EventHandler(lbl_Click);

            return txt;
        }

        /// <summary>
        /// Clicking a caption moves focus to that row's editor, which also runs the editor's Enter
        /// highlighting where one is attached.
        /// </summary>
        void lbl_Click(Object sender, EventArgs e)
        {
            if (items[(int)((Label)sender).Tag].Component != null)
                items[(int)((Label)sender).Tag].Component.Focus();
        }

        /// <summary>
        /// Forwards the click with the row index taken from the button's Tag; without a subscriber
        /// nothing happens.
        /// </summary>
        void btn_Click(Object sender, EventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(this, (int)((Button)sender).Tag);
        }

        /// <summary>
        /// Add a string item
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddStringPropertyItem(string id, string friendlyName, string value, bool withButton)
        {
            // Order matters in every Add method. The item is filled and added to items, and only
            // then are its label, editor and button created, because those helpers and the Tag
            // values use items.Count - 1 as the row index. Value is set before Component, so the
            // item's setter only stores it.
            IPropertyItem item = new StringPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            // The Enter and Leave handlers switch the editor's background to mark focus.
            item.Component = new TextBox();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            // The editor goes in column 1 of the new row.
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            // In the lines that follow, the Leave event (not TextChanged) commits the text: on
            // leaving, AVPropertyGrid_TextChanged trims it and stores it in the item. The
            // borderless, docked box with its margins sits inside the painted cell.
            if (withButton) item.Button = CreateButton();

            ((TextBox)item.Component).Dock = DockStyle.Fill;
            ((TextBox)item.Component).Text = value;
            ((TextBox)item.Component).Margin = new Padding(5, 5, 5, 2);
            ((TextBox)item.Component).BorderStyle = BorderStyle.None;
            ((TextBox)item.Component).Leave += new EventHandler(AVPropertyGrid_TextChanged);
            ((TextBox)item.Component).Tag = items.Count - 1;

            // Each row adds its own absolute RowStyle, which UpdateRowStyles then sizes along with
            // the others.
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a string item that cannot be changed
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddStringPropertyItemReadOnly(string id, string friendlyName, string value, bool withButton)
        {
            // Same layout as the editable string row, but without the focus-color handlers and
            // with ReadOnly set. The text takes the grid's BackColor and the normal text color so
            // it reads as a plain value. Its Leave handler still trims the text and raises
            // ValueChanged.
            IPropertyItem item = new StringPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new TextBox();
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((TextBox)item.Component).Dock = DockStyle.Fill;
            ((TextBox)item.Component).Text = value;
            ((TextBox)item.Component).Margin = new Padding(5, 5, 5, 2);
            ((TextBox)item.Component).BorderStyle = BorderStyle.None;
            ((TextBox)item.Component).Leave += new EventHandler(AVPropertyGrid_TextChanged);
            ((TextBox)item.Component).Tag = items.Count - 1;                       
            ((TextBox)item.Component).ReadOnly = true;
            ((TextBox)item.Component).BackColor = BackColor;
            ((TextBox)item.Component).ForeColor = SystemColors.ControlText;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a float item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddFloatPropertyItem(string id, string friendlyName, double value, bool withButton)
        {
            // Float row: the CurrencyEdit is given the pattern "#,##0.######", an empty NullString
            // and the plain "{0}" currency format, and its OnValueChanged commits each change.
            IPropertyItem item = new FloatPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            // Stored as a boxed double, matching the cast in FloatPropertyItem.Value.
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new CurrencyEdit();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            // The editor's initial Value is set before its OnValueChanged handler is attached, so
            // adding a row does not raise ValueChanged. Every Add method keeps this order for its
            // own change handler.
            if (withButton) item.Button = CreateButton();

            ((CurrencyEdit)item.Component).Dock = DockStyle.Fill;
            ((CurrencyEdit)item.Component).NullString = string.Empty;
            ((CurrencyEdit)item.Component).CurrencyFormat = "{0}";
            ((CurrencyEdit)item.Component).NumberFormat = "#,##0.######";
            ((CurrencyEdit)item.Component).Value = value;
            ((CurrencyEdit)item.Component).Margin = new Padding(5, 5, 5, 2);
            ((CurrencyEdit)item.Component).BorderStyle = BorderStyle.None;
            ((CurrencyEdit)item.Component).OnValueChanged += new EventHandler(AVPropertyGrid_OnValueChanged);
            ((CurrencyEdit)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a integer item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddIntegerPropertyItem(string id, string friendlyName, int value, bool withButton)
        {
            // Integer row: uses the same control as the float row, but with the control's own
            // TruncateNumberFormat as its number format.
            IPropertyItem item = new IntegerPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            // Stored as a boxed int here; the change handler later replaces it with a boxed
            // double.
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new CurrencyEdit();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((CurrencyEdit)item.Component).Dock = DockStyle.Fill;
            ((CurrencyEdit)item.Component).NullString = string.Empty;
            ((CurrencyEdit)item.Component).CurrencyFormat = "{0}";
            ((CurrencyEdit)item.Component).NumberFormat = ((CurrencyEdit)item.Component).TruncateNumberFormat;
            
            ((CurrencyEdit)item.Component).Value = value;
            ((CurrencyEdit)item.Component).Margin = new Padding(5, 5, 5, 2);
            ((CurrencyEdit)item.Component).BorderStyle = BorderStyle.None;
            ((CurrencyEdit)item.Component).OnValueChanged += new EventHandler(AVPropertyGrid_OnValueChanged);
            ((CurrencyEdit)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Commits a CurrencyEdit change. The row's value is stored as a double, so for integer
        /// rows Value becomes a boxed double after the first edit.
        /// </summary>
        void AVPropertyGrid_OnValueChanged(Object sender, EventArgs e)
        {
            // Skips events from controls whose row is no longer in the list; after DeleteItems,
            // Count is 0 and a Tag of 0 fails 0 <= -1.
            if ((int)((CurrencyEdit)sender).Tag <= (items.Count - 1))
            {
                items[(int)((CurrencyEdit)sender).Tag].Value = (double)((CurrencyEdit)sender).Value;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((CurrencyEdit)sender).Tag);
            }
        }

        /// <summary>
        /// Hooked to Leave rather than TextChanged. It trims the text, writes the trimmed text back
        /// into the box, stores it and raises ValueChanged each time focus leaves, even if nothing
        /// was edited.
        /// </summary>
        void AVPropertyGrid_TextChanged(Object sender, EventArgs e)
        {
            if ((int)((TextBox)sender).Tag <= (items.Count - 1))
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Trim();
                items[(int)((TextBox)sender).Tag].Value = ((TextBox)sender).Text;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((TextBox)sender).Tag);
            }
        }

        /// <summary>
        /// For editable string combos: runs on every text change, including each keystroke and each
        /// selection, and stores the trimmed text.
        /// </summary>
        void AVPropertyGrid_ComboTextTextChanged(Object sender, EventArgs e)
        {
            if ((int)((ComboBox)sender).Tag <= (items.Count - 1))
            {
                items[(int)((ComboBox)sender).Tag].Value = ((ComboBox)sender).Text.Trim();
                if (ValueChanged != null)
                    ValueChanged(this, (int)((ComboBox)sender).Tag);
            }
        }

        /// <summary>
        /// Used by editable index combo rows; stores the selected index while an entry is
        /// selected, otherwise the trimmed text.
        /// </summary>
        void AVPropertyGrid_ComboIndexTextChanged(Object sender, EventArgs e)
        {
            if ((int)((ComboBox)sender).Tag <= (items.Count - 1))
            {
                if (((ComboBox)sender).SelectedIndex >= 0)
                    items[(int)((ComboBox)sender).Tag].Value = ((ComboBox)sender).SelectedIndex;
                else
                    items[(int)((ComboBox)sender).Tag].Value = ((ComboBox)sender).Text.Trim();
                if (ValueChanged != null)
                    ValueChanged(this, (int)((ComboBox)sender).Tag);
            }
        }

        /// <summary>
        /// Add a date item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddDatePropertyItem(string id, string friendlyName, DateTime value, bool withButton)
        {
            // Date row: the picker shows the long date format, while Value stays a full DateTime
            // that keeps whatever time part the caller supplied.
            IPropertyItem item = new DatePropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            // AVDateTimePicker is handled as a DateTimePicker throughout; the item's Component
            // setter casts it to that type.
            item.Component = new AVDateTimePicker();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((DateTimePicker)item.Component).Format = DateTimePickerFormat.Long;
            ((DateTimePicker)item.Component).Margin = new Padding(2);
            ((DateTimePicker)item.Component).Dock = DockStyle.Fill;
            ((DateTimePicker)item.Component).Value = value;
            ((DateTimePicker)item.Component).ValueChanged += new EventHandler(AVPropertyGrid_ValueChanged);
            ((DateTimePicker)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Restores the background when focus leaves: the window color for an enabled editor, the
        /// control color for a disabled one.
        /// </summary>
        void Component_Leave(Object sender, EventArgs e)
        {
            if (((Control)sender).Enabled)
            {
                if (sender is AVDateTimePicker)
                    ((AVDateTimePicker)sender).BackColor = SystemColors.Window;
                else
                    (sender as Control).BackColor = SystemColors.Window;
            }
            else (sender as Control).BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Highlights the focused editor with FocusedColor when it is enabled; a disabled editor
        /// gets the control color instead. A changed FocusedColor applies from an editor's next
        /// Enter.
        /// </summary>
        void Component_Enter(Object sender, EventArgs e)
        {
            if (((Control)sender).Enabled)
            {
                // Setting BackColor through the AVDateTimePicker type makes any BackColor that
                // type declares itself take effect.
                if (sender is AVDateTimePicker)
                    ((AVDateTimePicker)sender).BackColor = FocusedColor;
                else
                    (sender as Control).BackColor = FocusedColor;
            }
            else (sender as Control).BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Add a time item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddTimePropertyItem(string id, string friendlyName, DateTime value, bool withButton)
        {
            // Time row: identical to the date row except that the picker uses the Time format.
            IPropertyItem item = new TimePropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new AVDateTimePicker();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((DateTimePicker)item.Component).Format = DateTimePickerFormat.Time;
            ((DateTimePicker)item.Component).Margin = new Padding(2);
            ((DateTimePicker)item.Component).Dock = DockStyle.Fill;
            ((DateTimePicker)item.Component).Value = value;
            ((DateTimePicker)item.Component).ValueChanged += new EventHandler(AVPropertyGrid_ValueChanged);
            ((DateTimePicker)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a datetime item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddDateTimePropertyItem(string id, string friendlyName, DateTime value, bool withButton)
        {
            // DateTime row: the custom format shows day, full month name, year and 24-hour time
            // with seconds, with month names from the current culture.
            IPropertyItem item = new DateTimePropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new AVDateTimePicker();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((DateTimePicker)item.Component).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)item.Component).CustomFormat = "d. MMMM yyyy, HH:mm:ss";
            ((DateTimePicker)item.Component).Margin = new Padding(2);
            ((DateTimePicker)item.Component).Dock = DockStyle.Fill;
            ((DateTimePicker)item.Component).Value = value;
            ((DateTimePicker)item.Component).ValueChanged += new EventHandler(AVPropertyGrid_ValueChanged);
            ((DateTimePicker)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));
            
            UpdateRowStyles();
        }

        /// <summary>
        /// Add a boolean item(checkable).
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        public void AddBooleanPropertyItem(string id, string friendlyName, bool value, bool withButton)
        {
            // Checkbox row: the checked state is committed on every toggle through CheckedChanged,
            // and CheckAlign puts the box at the left of the cell.
            IPropertyItem item = new BooleanPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new CheckBox();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            ((CheckBox)item.Component).CheckAlign = ContentAlignment.MiddleLeft;
            ((CheckBox)item.Component).Checked = value;
            ((CheckBox)item.Component).Dock = DockStyle.Fill;
            ((CheckBox)item.Component).Margin = new Padding(5, 4, 5, 2);
            ((CheckBox)item.Component).CheckedChanged += new EventHandler(AVPropertyGrid_CheckedChanged);
            ((CheckBox)item.Component).Tag = items.Count - 1;

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a string comboBox item.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="value">value of row(property)</param>
        /// <param name="values">array of values that are displayed in comboBox</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        /// <param name="editPossible">if editPossible is true - TextBox with ComboBox is added</param>
        public void AddStringComboBoxPropertyItem(string id, string friendlyName, string value, Object[] values, bool withButton, bool editPossible)
        {
            // String combo row: Value is the selected or typed text. With editPossible the combo
            // allows typing (DropDown) and commits on each text change; otherwise it is a
            // pick-only list (DropDownList) that commits its display text on selection.
            IPropertyItem item = new ComboBoxPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            // A string value is only stored, since ComboBoxPropertyItem forwards ints alone to the
            // combo.
            item.Value = value;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new AVComboBox();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            if (editPossible)
                ((ComboBox)item.Component).DropDownStyle = ComboBoxStyle.DropDown;
            else
                ((ComboBox)item.Component).DropDownStyle = ComboBoxStyle.DropDownList;

            ((ComboBox)item.Component).Items.AddRange(values);
            ((ComboBox)item.Component).Text = (string)item.Value;
            ((ComboBox)item.Component).Dock = DockStyle.Fill;
            // The combo's Text was set from the stored value above, before these handlers were
            // attached, so the initial text raises no ValueChanged.
            if(editPossible)
                ((ComboBox)item.Component).TextChanged += new EventHandler(AVPropertyGrid_ComboTextTextChanged);
            else
                ((ComboBox)item.Component).SelectedIndexChanged += new EventHandler(AVPropertyGrid1_SelectedIndexChanged);
            
            ((ComboBox)item.Component).Tag = items.Count - 1;
            ((ComboBox)item.Component).Margin = new Padding(2);
            ((ComboBox)item.Component).Format += new ListControlConvertEventHandler(AVPropertyGrid_Format);

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Add a item with comboBox.
        /// </summary>
        /// <param name="id">identification of row(property)</param>
        /// <param name="friendlyName">name of row(property)</param>
        /// <param name="selectedIndex">index of selected item</param>
        /// <param name="values">array of values that are displayed in comboBox</param>
        /// <param name="withButton">if withButton is true - button is added</param>
        /// <param name="editPossible">if editPossible is true - TextBox with ComboBox is added</param>
        public void AddComboBoxPropertyItem(string id, string friendlyName, int selectedIndex, Object[] values, bool withButton, bool editPossible)
        {
            // Index combo row: Value is the selected index as a boxed int, or, with editPossible,
            // the trimmed text while no entry is selected.
            IPropertyItem item = new ComboBoxPropertyItem();
            item.ID = id;
            item.FriendlyName = friendlyName;
            // Stored as a boxed int. The combo's SelectedIndex is set directly further down, after
            // its entries are loaded, because the item has no component yet. An index outside the
            // list throws ArgumentOutOfRangeException there, and -1 leaves nothing selected.
            item.Value = selectedIndex;

            items.Add(item);

            item.Label = CreateLabel(friendlyName);

            item.Component = new AVComboBox();
            item.Component.Enter += new EventHandler(Component_Enter);
            item.Component.Leave += new EventHandler(Component_Leave);
            tableLayoutPanel.Controls.Add(item.Component, 1, items.Count - 1);

            if (withButton) item.Button = CreateButton();

            if (editPossible)
                ((ComboBox)item.Component).DropDownStyle = ComboBoxStyle.DropDown;
            else
                ((ComboBox)item.Component).DropDownStyle = ComboBoxStyle.DropDownList;

            ((ComboBox)item.Component).Items.AddRange(values);
            ((ComboBox)item.Component).SelectedIndex = selectedIndex;
            ((ComboBox)item.Component).Dock = DockStyle.Fill;
            ((ComboBox)item.Component).SelectedIndexChanged += new EventHandler(AVPropertyGrid_SelectedIndexChanged);
            // Editable index combos also listen to TextChanged, so one change can run both
            // handlers; each writes Value and raises ValueChanged.
            if (editPossible)
                ((ComboBox)item.Component).TextChanged += new EventHandler(AVPropertyGrid_ComboIndexTextChanged);
            ((ComboBox)item.Component).Tag = items.Count - 1;
            ((ComboBox)item.Component).Margin = new Padding(2);
            ((ComboBox)item.Component).Format += new ListControlConvertEventHandler(AVPropertyGrid_Format);

            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, itemHeight));

            UpdateRowStyles();
        }

        /// <summary>
        /// Raised by each combo while it converts an entry to display text; subscribers can set
        /// e.Value to change what is shown. The row index comes from the combo's Tag.
        /// </summary>
        void AVPropertyGrid_Format(Object sender, ListControlConvertEventArgs e)
        {
            if (ComboBoxFormat != null)
                ComboBoxFormat(this, (int)((ComboBox)sender).Tag, e);
        }

        /// <summary>
        /// Index combos: stores SelectedIndex as a boxed int, which is -1 when the selection is
        /// cleared.
        /// </summary>
        void AVPropertyGrid_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if ((int)((ComboBox)sender).Tag <= (items.Count - 1))
            {
                items[(int)((ComboBox)sender).Tag].Value = ((ComboBox)sender).SelectedIndex;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((ComboBox)sender).Tag);
            }
        }

        /// <summary>
        /// Pick-only string combos: stores the selected entry's display text rather than its index.
        /// </summary>
        void AVPropertyGrid1_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if ((int)((ComboBox)sender).Tag <= (items.Count - 1))
            {
                items[(int)((ComboBox)sender).Tag].Value = ((ComboBox)sender).Text;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((ComboBox)sender).Tag);
            }
        }

        /// <summary>
        /// Stores the new checked state as a boxed bool and reports the row.
        /// </summary>
        void AVPropertyGrid_CheckedChanged(Object sender, EventArgs e)
        {
            if ((int)((CheckBox)sender).Tag <= (items.Count - 1))
            {
                items[(int)((CheckBox)sender).Tag].Value = ((CheckBox)sender).Checked;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((CheckBox)sender).Tag);
            }
        }

        /// <summary>
        /// Occurs when the value of row changes.
        /// </summary>
        public event OnValueChanged ValueChanged;
        /// <summary>
        /// Delegate for event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rowIndex">index of changed row</param>
        public delegate void OnValueChanged(Object sender, int rowIndex);

        /// <summary>
        /// Shared by all three date and time rows; it stores the picker's full DateTime, time part
        /// included, whatever the display format.
        /// </summary>
        void AVPropertyGrid_ValueChanged(Object sender, EventArgs e)
        {
            if ((int)((DateTimePicker)sender).Tag <= (items.Count - 1))
            {
                items[(int)((DateTimePicker)sender).Tag].Value = ((DateTimePicker)sender).Value;
                if (ValueChanged != null)
                    ValueChanged(this, (int)((DateTimePicker)sender).Tag);
            }
        }

        /// <summary>
        /// Get component state
        /// </summary>
        /// <param name="rowIndex">index of row</param>
        /// <returns></returns>
        public bool GetComponentState(int rowIndex)
        {
            // rowIndex must lie in 0 to Items.Count - 1, otherwise the list indexer throws
            // ArgumentOutOfRangeException.
            return items[rowIndex].Component.Enabled;
        }

        /// <summary>
        /// Set component state
        /// </summary>
        /// <param name="rowIndex">index of row</param>
        /// <param name="state">state of component</param>
        public void SetComponentState(int rowIndex, bool state)
        {
            // Enables or disables the caption along with the editor, then resets the editor's
            // background: the window color when enabled, focused or not, and the control color
            // when disabled.
            items[rowIndex].Label.Enabled = state;
            items[rowIndex].Component.Enabled = state;

            if (state && items[rowIndex].Component.Focused)
                items[rowIndex].Component.BackColor = SystemColors.Window;
            else
                items[rowIndex].Component.BackColor = state ? SystemColors.Window : SystemColors.Control;                
        }

        /// <summary>
        /// Get button state
        /// </summary>
        /// <param name="rowIndex">index of row</param>
        /// <returns></returns>
        public bool GetButtonState(int rowIndex)
        {
            // Button is null for rows added with withButton false, so this method and
            // SetButtonState throw NullReferenceException for those rows.
            return items[rowIndex].Button.Enabled;
        }

        /// <summary>
        /// Set button state
        /// </summary>
        /// <param name="rowIndex">index of row</param>
        /// <param name="state">state of button</param>
        public void SetButtonState(int rowIndex, bool state)
        {
            items[rowIndex].Button.Enabled = state;
        }

    }
}
