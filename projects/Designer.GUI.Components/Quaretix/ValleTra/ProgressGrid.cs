/*
 * Shows a list of actions, each with optional sub-actions, as a read-only virtual-mode grid with
 * three columns: name, progress bar and description. Callers add actions and sub-actions by Guid,
 * then call UpdateGridLayout, which flattens the tree into the row list that maps every row index
 * to its item. Cell values and custom cell painting both read that row list, so changes to the
 * tree appear as rows only after the next UpdateGridLayout. The progress and image update methods
 * change items in place and invalidate only the affected cell, using the item's position in the
 * same row list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Quaretix.ValleTra;
using System.Drawing.Drawing2D;

namespace Quaretix.ValleTra
{
    /// <summary>
    /// Represents progress grid.
    /// </summary>
    public class ProgressGrid : DataGridView
    {
        /// <summary>
        /// Sub-action rows use the colors without the "main" prefix. Top-level action rows use the
        /// "main" colors. DrawProgressBar picks between each pair using the isSubAction flag.
        /// </summary>
        private Color progressBackgroundColor = SystemColors.Window;
        private Color progressFrameColor = SystemColors.ControlDarkDark;
        private Color progressColor = Color.FromArgb(166, 202, 240);
        private Color progressGradientColor = Color.FromArgb(26, 53, 119);
        private Color mainProgressBackgroundColor = SystemColors.Window;
        private Color mainProgressFrameColor = SystemColors.ControlDarkDark;
        private Color mainProgressColor = Color.FromArgb(240, 166, 167);
        private Color mainProgressGradientColor = Color.FromArgb(119, 42, 24);
        private Color progressLightTextColor = Color.White;
        private Color progressDarkTextColor = Color.Black;
        private Color mainProgressLightTextColor = Color.White;
        private Color mainProgressDarkTextColor = Color.Black;

        /// <summary>
        /// The top-level actions, in insertion order. Each action owns its own SubActions list, so
        /// this is the root of the tree that UpdateGridLayout flattens.
        /// </summary>
        List<ProgressAction> actions;

        /// <summary>
        /// Flattened row list: each action followed directly by its sub-actions. Row index N in the
        /// grid is the item at position N here. GetPreviousSubAction and the invalidation code rely
        /// on this ordering.
        /// </summary>
        List<Object> indexes;

        ImageList imageList;

        Color horizontalLinesColor;

        bool drawHorizontalLines;

        /// <summary>
        /// Pixels by which sub-action names are shifted right in the name column, so they read as
        /// children of the action above them.
        /// </summary>
        int subActionDisplayOffset;

        public ProgressGrid()
        {
            // Double buffering reduces flicker, because every cell is fully repainted by hand in
            // OnCellPainting.
            this.DoubleBuffered = true;
            this.BackgroundColor = SystemColors.Window;
            this.BorderStyle = BorderStyle.FixedSingle;

            this.actions = new List<ProgressAction>();
            this.indexes = new List<object>();

            this.RowHeadersVisible = false;
            this.ColumnHeadersHeight = 20;
            this.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.RowTemplate.Height = 20;

            // In virtual mode the grid stores no cell values and asks for them through
            // OnCellValueNeeded. The row count comes only from UpdateGridLayout setting RowCount.
            this.VirtualMode = true;
            this.ReadOnly = true;
            this.Enabled = true;
            this.drawHorizontalLines = true;
            this.horizontalLinesColor = SystemColors.ControlLight;
            this.subActionDisplayOffset = 20;

            // Columns must exist before any row is painted, because the painting and value code
            // switch on column indexes 0, 1 and 2.
            PrepareLayout();
        }

        private void PrepareLayout()
        {
            this.SuspendLayout();
            try
            {
                // Clears any existing columns so that calling this method again cannot leave
                // duplicate columns.
                while (this.Columns.Count > 0)
                {
                    this.Columns.RemoveAt(0);
                }

                // In design mode the grid is left with no columns. Only at run time are the three
                // fixed columns added.
                if (!this.DesignMode)
                {
                    DataGridViewColumn col;

                    col = new DataGridViewTextBoxColumn();
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    // The fill weights 40, 40 and 20 share the width in that ratio; for example,
                    // 500 px of free width gives about 200, 200 and 100 px.
                    col.FillWeight = 40;
                    col.HeaderText = "Nazev akce";
                    this.Columns.Add(col);

                    col = new DataGridViewTextBoxColumn();
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    col.FillWeight = 40;
                    col.HeaderText = "Progress";
                    this.Columns.Add(col);

                    col = new DataGridViewTextBoxColumn();
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    col.FillWeight = 20;
                    col.HeaderText = "Description";
                    this.Columns.Add(col);

                    // Column order is fixed, because the painting and value code identify columns
                    // by position rather than by name.
                    this.AllowUserToOrderColumns = false;
                    this.AllowUserToResizeColumns = false;
                    this.AllowUserToResizeRows = false;
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Indicates whether the horizontal lines will be drawn.
        /// </summary>
        public bool DrawHorizontalLines
        {
            get { return this.drawHorizontalLines; }
            set { this.drawHorizontalLines = value; this.Invalidate(); }
        }

        /// <summary>
        /// Represents horizontal lines color.
        /// </summary>
        public Color HorizontalLinesColor
        {
            get { return this.horizontalLinesColor; }
            set { this.horizontalLinesColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Number of empty pixels preceding the image/text in the <see cref="ProgressSubAction"/> row.
        /// </summary>
        public int SubActionDisplayOffset
        {
            get { return this.subActionDisplayOffset; }
            set { this.subActionDisplayOffset = value; this.Invalidate(); }
        }

        /// <summary>
        /// Supplies text for virtual-mode cells from the flattened row list. The visible content is
        /// drawn by OnCellPainting instead.
        /// </summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);

            switch (e.ColumnIndex)
            {
                // The default branch covers column 0, the name column. The row bound check keeps
                // out row indexes that have no item.
                default:
                    if (this.indexes != null && e.RowIndex < this.indexes.Count)
                    {
                        e.Value = ((ProgressAction)this.indexes[e.RowIndex]).Name;
                    }
                    break;
                // The progress column gets no value; its content exists only as the painted bar.
                case 1:
                    // Progress is painted in cell painting method
                    break;
                case 2:
                    if (this.indexes != null && e.RowIndex < this.indexes.Count)
                    {
                        e.Value = ((ProgressAction)this.indexes[e.RowIndex]).Description;
                    }
                    break;
            }
        }

        /// <summary>
        /// Paints every data cell by hand and marks it Handled so the grid skips its own drawing.
        /// Header rows and rows beyond the row list fall back to default painting.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);

            // Row -1 is the column header row. An index at or beyond indexes.Count has no item,
            // which can happen when RowCount and the row list differ.
            if (e.RowIndex == -1 || e.RowIndex > this.indexes.Count - 1)
            {
                e.Handled = false;
                return;
            }

            if (e.RowIndex >= 0)
            {
                e.Handled = true;

                // The "is" test on the runtime type tells the two row kinds apart, since a
                // sub-action is also a ProgressAction.
                bool isSubAction = this.indexes[e.RowIndex] is ProgressSubAction;
                ProgressAction action = (ProgressAction)this.indexes[e.RowIndex];

                // The background is filled first, so the text and bar drawn next appear on top of
                // it.
                DrawBackground(e, isSubAction);

                using (StringFormat format = new StringFormat())
                {
                    // Text is vertically centered, kept on one line and cut with an ellipsis when
                    // the cell is too narrow.
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;

                    switch (e.ColumnIndex)
                    {
                        default:
                            // Action/sub action name
                            using (SolidBrush brush = new SolidBrush(this.ForeColor))
                            {
                                // The regular font is disposed when the bold one replaces it for
                                // top-level actions, and the font in use is disposed at the end.
                                Font f = new Font(this.Font, FontStyle.Regular);
                                // The text area is inset by 2 px on every side, so a 100×20 cell
                                // gives a 96×16 area.
                                Rectangle rect = new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 2, e.CellBounds.Width - 4, e.CellBounds.Height - 4);
                                if (isSubAction)
                                {
                                    // A sub-action name starts subActionDisplayOffset pixels
                                    // further right and loses the same width. With the default of
                                    // 20, a 96 px area becomes 76 px wide.
                                    rect.X += subActionDisplayOffset;
                                    rect.Width -= subActionDisplayOffset;
                                }
                                else // Action
                                {
                                    // Top-level action names are drawn bold. The regular font made
                                    // above is released before it is replaced.
                                    f.Dispose();
                                    f = new Font(this.Font, FontStyle.Bold);
                                }

                                // The image is drawn only when the item has an index of 0 or more
                                // and an image list is assigned. The text then moves 18 px right
                                // to leave room for it.
                                if (action.ImageIndex > -1 && this.imageList != null)
                                {
                                    e.Graphics.DrawImage(this.imageList.Images[action.ImageIndex], rect.X, rect.Y);
                                    rect.X += 18;
                                    rect.Width -= 18;
                                }

                                e.Graphics.DrawString(action.Name, f, brush, rect, format);

                                f.Dispose();
                            }
                            break;
                        case 1:
                            // Progress bar
                            DrawProgressBar(e, action, isSubAction);
                            break;
                        case 2:
                            // Action/sub action description
                            using (SolidBrush brush = new SolidBrush(this.ForeColor))
                            {
                                // Description text gets a 4 px left margin and otherwise uses the
                                // full cell height, drawn in the grid's own font.
                                Rectangle rect = e.CellBounds;
                                rect.X += 4;
                                rect.Width -= 4;
                                e.Graphics.DrawString(action.Description, this.Font, brush, rect, format);
                            }
                            break;
                    }
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Every color setter below calls Invalidate, so the whole grid repaints with the new
        /// value.
        /// </summary>
        public Color ProgressFrameColor
        {
            get { return this.progressFrameColor; }
            set { this.progressFrameColor = value; this.Invalidate(); }
        }

        public Color ProgressColor
        {
            get { return this.progressColor; }
            set { this.progressColor = value; this.Invalidate(); }
        }

        public Color ProgressGradientColor
        {
            get { return this.progressGradientColor; }
            set { this.progressGradientColor = value; this.Invalidate(); }
        }

        public Color ProgressBackgroundColor
        {
            get { return this.progressBackgroundColor; }
            set { this.progressBackgroundColor = value; this.Invalidate(); }
        }

        public Color MainProgressFrameColor
        {
            get { return this.mainProgressFrameColor; }
            set { this.mainProgressFrameColor = value; this.Invalidate(); }
        }

        public Color MainProgressColor
        {
            get { return this.mainProgressColor; }
            set { this.mainProgressColor = value; this.Invalidate(); }
        }

        public Color MainProgressGradientColor
        {
            get { return this.mainProgressGradientColor; }
            set { this.mainProgressGradientColor = value; this.Invalidate(); }
        }

        public Color MainProgressBackgroundColor
        {
            get { return this.mainProgressBackgroundColor; }
            set { this.mainProgressBackgroundColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// The text color setters repaint only when the value really changes.
        /// </summary>
        public Color ProgressLightTextColor
        {
            get { return this.progressLightTextColor; }
            set
            {
                if (this.progressLightTextColor != value)
                {
                    this.progressLightTextColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color ProgressDarkTextColor
        {
            get { return this.progressDarkTextColor; }
            set
            {
                if (this.progressDarkTextColor != value)
                {
                    this.progressDarkTextColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color MainProgressLightTextColor
        {
            get { return this.mainProgressLightTextColor; }
            set
            {
                if (this.mainProgressLightTextColor != value)
                {
                    this.mainProgressLightTextColor = value;
                    this.Invalidate();
                }
            }
        }

        public Color MainProgressDarkTextColor
        {
            get { return this.mainProgressDarkTextColor; }
            set
            {
                if (this.mainProgressDarkTextColor != value)
                {
                    this.mainProgressDarkTextColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Updates a top-level action found by id and repaints only the progress cell or
        /// description cell that changed. An unknown id does nothing. The row is located by
        /// searching the flattened row list, so it reflects the last UpdateGridLayout.
        /// </summary>
        public void ProgressAction(Guid id, long progress, string description)
        {
            ProgressAction action = this.GetAction(id);
            if (action != null)
            {
                if (action.Progress != progress)
                {
                    // The assignment goes through the clamping setter, so a value above
                    // MaximumProgress is stored as the maximum.
                    action.Progress = progress;
                    InvalidateCell(1, indexes.IndexOf(action));
                }
                    
                if (action.Description != description)
                {
                    action.Description = description;
                    InvalidateCell(2, indexes.IndexOf(action));
                }
            }
        }

        /// <summary>
        /// Same as the action update but for sub-actions. Each cell is invalidated only when the
        /// item's row lies within the current row count.
        /// </summary>
        public void ProgressSubAction(Guid id, long progress, string description)
        {
            ProgressSubAction subAction = this.GetSubAction(id);
            if (subAction != null)
            {
                if (subAction.Progress != progress)
                {
                    subAction.Progress = progress;
                    int index = indexes.IndexOf(subAction);
                    if (index >= 0 && index < this.Rows.Count)
                        InvalidateCell(1, indexes.IndexOf(subAction));
                }
                if (subAction.Description != description)
                {
                    subAction.Description = description;
                    int index = indexes.IndexOf(subAction);
                    if (index >= 0 && index < this.Rows.Count)
                        InvalidateCell(2, indexes.IndexOf(subAction));
                }
            }
        }

        /// <summary>
        /// Changes the image index of a top-level action and repaints just its name cell. The image
        /// itself is taken from ImageList at paint time.
        /// </summary>
        public void SetActionImage(Guid id, int imageIndex)
        {
            ProgressAction action = this.GetAction(id);
            if (action != null)
            {
                if (action.ImageIndex != imageIndex)
                {
                    action.ImageIndex = imageIndex;
                    int index = indexes.IndexOf(action);
                    if (index >= 0 && index < this.Rows.Count)
                        InvalidateCell(0, indexes.IndexOf(action));
                }
            }
        }

        public void SetSubActionImage(Guid id, int imageIndex)
        {
            ProgressSubAction subAction = this.GetSubAction(id);
            if (subAction != null)
            {
                if (subAction.ImageIndex != imageIndex)
                {
                    subAction.ImageIndex = imageIndex;
                    int index = indexes.IndexOf(subAction);
                    if (index >= 0 && index < this.Rows.Count)
                        InvalidateCell(0, indexes.IndexOf(subAction));
                }
            }
        }

        /// <summary>
        /// Draws a frame, a background, a filled part sized by Progress/MaximumProgress, and a
        /// centered percentage. Nothing at all is drawn when Progress is 0 or less, so the cell
        /// shows only its background.
        /// </summary>
        private void DrawProgressBar(DataGridViewCellPaintingEventArgs e, ProgressAction action, bool isSubAction)
        {
            if (action.MaximumProgress > -1 && action.Progress > 0)
            {
                // The outer bar rectangle is inset 5 px horizontally and 4 px vertically from the
                // cell. A 200×20 cell gives a 190×12 bar.
                Rectangle r = new Rectangle(e.CellBounds.X + 5, 
                    e.CellBounds.Y + 4, 
                    e.CellBounds.Width - 10, 
                    e.CellBounds.Height - 8);

                using (SolidBrush brush = new SolidBrush(isSubAction ? this.progressFrameColor : this.mainProgressFrameColor))
                {
                    e.Graphics.FillRectangle(brush, r);
                }

                // Shrinking by 1 px on each side leaves a 1 px frame visible around the
                // background. The 190×12 bar becomes 188×10.
                r.Inflate(-1, -1);
                int width = r.Width;

                using (SolidBrush brush = new SolidBrush(isSubAction ? this.progressBackgroundColor : this.mainProgressBackgroundColor))
                {
                    e.Graphics.FillRectangle(brush, r);
                }
                
                Rectangle loc = r;

                // The filled width uses integer arithmetic on long values, which truncates. For
                // example, width 188, progress 30 and maximum 120 give 188*30/120 = 47 px. A
                // maximum of 0 gives no fill.
                if (action.MaximumProgress > 0)
                    loc.Width = Convert.ToInt32(width * action.Progress / action.MaximumProgress);
                else
                    loc.Width = 0;

                if (loc.Width > 0)
                {
                    // An angle of 90 degrees runs the gradient from top to bottom of the filled
                    // part.
                    using (LinearGradientBrush brush = new LinearGradientBrush(loc, 
                        isSubAction ? this.progressColor : this.mainProgressColor,
                        isSubAction ? this.progressGradientColor : this.mainProgressGradientColor,
                        90f))
                    {
                        e.Graphics.FillRectangle(brush, loc);
                    }

                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        format.FormatFlags = StringFormatFlags.NoWrap;

                        // The percentage is also truncated integer division. Progress 30 of 120
                        // gives 100*30/120 = 25, shown as "25%".
                        int percentValue = Convert.ToInt32((100 * action.Progress / action.MaximumProgress));
                        using (Font font = new Font(this.Font.FontFamily, 7, FontStyle.Regular))
                        {
                            // The dark text is drawn across the whole bar first. The light text
                            // below then overwrites the part that lies over the fill.
                            using (SolidBrush brush = new SolidBrush(isSubAction ? this.progressDarkTextColor : this.mainProgressDarkTextColor))
                            {
                                e.Graphics.DrawString(percentValue.ToString() + "%", font, brush, r, format);
                            }

                            using (SolidBrush brush = new SolidBrush(isSubAction ? this.progressLightTextColor : this.mainProgressLightTextColor))
                            {
                                // Clipping to the filled width means only the characters over the
                                // colored part are redrawn in the light color. This keeps the
                                // label readable on both the fill and the empty background.
                                Rectangle recOverBar = new Rectangle(r.X, r.Y, loc.Width, r.Height);
                                e.Graphics.SetClip(recOverBar);
                                e.Graphics.DrawString(percentValue.ToString() + "%", font, brush, r, format);
                                // The clip is reset so that later drawing on the same Graphics in
                                // this paint pass is not limited to the bar.
                                e.Graphics.ResetClip();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the whole cell before its content is drawn. Only the name cell of a top-level
        /// action gets a horizontal gradient; every other cell is filled flat with
        /// ControlLightLight.
        /// </summary>
        private void DrawBackground(DataGridViewCellPaintingEventArgs e, bool isSubAction)
        {
            if (!isSubAction && e.ColumnIndex == 0)
            {
                // An angle of 0 makes the gradient run left to right, from ControlLight to
                // ControlLightLight.
                using (LinearGradientBrush brush = new LinearGradientBrush(e.CellBounds, SystemColors.ControlLight, SystemColors.ControlLightLight, 0f))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.ControlLightLight))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }

            if (this.drawHorizontalLines)
            {
                using (Pen p = new Pen(horizontalLinesColor))
                {
                    // The separator line is drawn on the cell's last pixel row, Bottom - 1, so it
                    // stays inside the cell bounds.
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                }
            }
        }

        /// <summary>
        /// Provides access to the name column header text.
        /// </summary>
        public string ColumnActionNameHeaderText
        {
            // The header text properties return an empty string, and ignore writes, when no
            // columns exist, as in design mode.
            get { if (this.Columns.Count > 0) return this.Columns[0].HeaderText; else return string.Empty; }
            set { if (this.Columns.Count > 0) this.Columns[0].HeaderText = value; }
        }

        /// <summary>
        /// Provides access to the progress column header text.
        /// </summary>
        public string ColumnProgressHeaderText
        {
            get { if (this.Columns.Count > 0) return this.Columns[1].HeaderText; else return string.Empty; }
            set { if (this.Columns.Count > 0) this.Columns[1].HeaderText = value; }
        }

        /// <summary>
        /// Provides access to the description column header text.
        /// </summary>
        public string ColumnDescriptionHeaderText
        {
            get { if (this.Columns.Count > 0) return this.Columns[2].HeaderText; else return string.Empty; }
            set { if (this.Columns.Count > 0) this.Columns[2].HeaderText = value; }
        }

        /// <summary>
        /// Action/SubAction image list.
        /// </summary>
        public ImageList ImageList
        {
            get { return this.imageList; }
            // Setting the image list does not repaint; the new images appear on the next paint of
            // each cell.
            set { this.imageList = value; }
        }

        /// <summary>
        /// Rebuilds the flattened row list from the action tree and sets RowCount to match. It must
        /// be called after adding or deleting actions or sub-actions for rows to appear or
        /// disappear. For example, actions A (with sub-actions a1 and a2) and B give rows A, a1,
        /// a2, B and RowCount 4.
        /// </summary>
        public void UpdateGridLayout()
        {
            this.SuspendLayout();
            try
            {
                // The list is cleared before rebuilding, so running this again does not duplicate
                // rows.
                this.indexes.Clear();
                foreach (ProgressAction action in this.actions)
                {
                    this.indexes.Add(action);
                    foreach (ProgressSubAction subAction in action.SubActions)
                    {
                        this.indexes.Add(subAction);
                    }
                }
                this.RowCount = this.indexes.Count;
            }
            finally
            {
                this.ResumeLayout();
            }

            this.Invalidate();
        }

        /// <summary>
        /// Creates a top-level action with a new random Guid and returns that id for later updates.
        /// The grid shows it only after UpdateGridLayout.
        /// </summary>
        public Guid AddAction(string name, string description, int imageIndex, long progress, long maximumProgress)
        {
            ProgressAction action = new ProgressAction();
            action.Name = name;
            action.Description = description;
            action.ImageIndex = imageIndex;
            // Progress is set before MaximumProgress, so the clamp in the Progress setter uses the
            // maximum stored at that moment.
            action.Progress = progress;
            action.MaximumProgress = maximumProgress;
            action.ID = Guid.NewGuid();
            this.actions.Add(action);
            return action.ID;
        }

        /// <summary>
        /// Same as the overload above but uses the id the caller passes. No check is made against
        /// ids already in use.
        /// </summary>
        public Guid AddAction(Guid id, string name, string description, int imageIndex, long progress, long maximumProgress)
        {
            ProgressAction action = new ProgressAction();
            action.Name = name;
            action.Description = description;
            action.ImageIndex = imageIndex;
            action.Progress = progress;
            action.MaximumProgress = maximumProgress;
            action.ID = id;
            this.actions.Add(action);
            return action.ID;
        }

        /// <summary>
        /// Linear search of top-level actions only. It returns the first action whose id matches,
        /// or null; sub-actions are never returned here.
        /// </summary>
        public ProgressAction GetAction(Guid id)
        {
            ProgressAction action = null;
            foreach (ProgressAction a in this.actions)
            {
                if (a.ID.CompareTo(id) == 0)
                {
                    action = a;
                    break;
                }
            }
            return action;
        }

        /// <summary>
        /// Removes the action along with its sub-actions from the tree. Its rows stay in the row
        /// list until UpdateGridLayout is called.
        /// </summary>
        public void DeleteAction(Guid id)
        {
            ProgressAction action = this.GetAction(id);
            if (action != null)
                this.actions.Remove(action);
        }

        public Guid AddSubAction(Guid parentAction, string name, string description, int imageIndex, long progress, long maximumProgress)
        {
            ProgressAction action = this.GetAction(parentAction);
            // A sub-action can only be added under an existing top-level action. An unknown parent
            // id throws instead of creating an orphan.
            if (action == null) throw new Exception("Action with id: " + parentAction.ToString() + " doesn't exists!");
            ProgressSubAction subAction = new ProgressSubAction();
            subAction.Name = name;
            subAction.Description = description;
            subAction.ImageIndex = imageIndex;
            subAction.Progress = progress;
            subAction.MaximumProgress = maximumProgress;
            subAction.ID = Guid.NewGuid();
            action.SubActions.Add(subAction);
            return subAction.ID;
        }

        /// <summary>
        /// Overload that takes the sub-action id from the caller rather than generating one.
        /// </summary>
        public Guid AddSubAction(Guid id, Guid parentAction, string name, string description, int imageIndex, long progress, long maximumProgress)
        {
            ProgressAction action = this.GetAction(parentAction);
            if (action == null) throw new Exception("Action with id: " + parentAction.ToString() + " doesn't exists!");
            ProgressSubAction subAction = new ProgressSubAction();
            subAction.Name = name;
            subAction.Description = description;
            subAction.ImageIndex = imageIndex;
            subAction.Progress = progress;
            subAction.MaximumProgress = maximumProgress;
            subAction.ID = id;
            action.SubActions.Add(subAction);
            return subAction.ID;
        }

        /// <summary>
        /// Searches the sub-actions of every action in order and returns the first id match. It
        /// returns null (the initial value of the variable) when none matches.
        /// </summary>
        public ProgressSubAction GetSubAction(Guid id)
        {
            ProgressSubAction action = null;
            foreach (ProgressAction a in this.actions)
            {
                foreach (ProgressSubAction subA in a.SubActions)
                {
                    if (subA.ID.CompareTo(id) == 0)
                    {
                        return subA;
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Finds the sub-action, then removes it from whichever parent list holds it. Rows are not
        /// rebuilt until UpdateGridLayout.
        /// </summary>
        public void DeleteSubAction(Guid id)
        {
            ProgressSubAction subAction = this.GetSubAction(id);
            if (subAction == null) return;

            foreach (ProgressAction a in this.actions)
            {
                if (a.SubActions.IndexOf(subAction) > -1)
                {
                    a.SubActions.Remove(subAction);
                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls so that the row of the given action or sub-action becomes the top visible row.
        /// Top-level actions are checked first, and unknown ids or items not yet in the row list
        /// change nothing.
        /// </summary>
        public void FocusAction(Guid id)
        {
            int index = -1;
            ProgressAction action = this.GetAction(id);
            if (action != null)
                index = this.indexes.IndexOf(action);
            else
            {
                ProgressSubAction subAction = this.GetSubAction(id);
                if (subAction != null)
                    index = this.indexes.IndexOf(subAction);
            }
            if (index > -1)
                this.FirstDisplayedScrollingRowIndex = index;
        }

        /// <summary>
        /// Returns the id of the row just above a sub-action, but only if that row is also a
        /// sub-action. The first sub-action under an action has its parent directly above it, so it
        /// yields Guid.Empty, as do an unknown id or a row at index 0.
        /// </summary>
        public Guid GetPreviousSubAction(Guid id)
        {
            ProgressSubAction t = this.GetSubAction(id);
            if (t == null) return Guid.Empty;
            int index = this.indexes.IndexOf(t) - 1;
            if (index < 0) return Guid.Empty;
            if (!(this.indexes[index] is ProgressSubAction)) return Guid.Empty;

            return ((ProgressSubAction)this.indexes[index]).ID;
        }
    }

    /// <summary>
    /// Represents an objeect containing information about action.
    /// </summary>
    public class ProgressAction
    {
        /// <summary>
        /// Plain data holder for one row. The grid reads these fields at paint time, so changing
        /// them through the grid's update methods is what triggers repainting.
        /// </summary>
        private Guid id;
        private long progress;
        private long maximumProgress;
        private string name;
        private string description;
        private int imageIndex;

        List<ProgressSubAction> subActions;

        /// <summary>
        /// Always false here. ProgressSubAction hides it with a member that returns true.
        /// </summary>
        public Boolean IsSubAction
        {
            get { return false; }
        }

        public ProgressAction()
            : base()
        {
            this.id = Guid.Empty;
            this.progress = 0;
            // The default maximum is 100, so progress values read as percentages unless a caller
            // sets another maximum. An image index of -1 means no image is drawn.
            this.maximumProgress = 100;
            this.imageIndex = -1;
            this.name = string.Empty;
            this.description = string.Empty;
            this.subActions = new List<ProgressSubAction>();
        }

        public List<ProgressSubAction> SubActions
        {
            get { return this.subActions; }
        }

        public Guid ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public long Progress
        {
            get { return this.progress; }
            // The value is capped at the maximum stored at the time of assignment. With a maximum
            // of 100, setting 150 stores 100. Changing MaximumProgress later does not re-clamp a
            // stored value.
            set { this.progress = Math.Min(value, this.maximumProgress); }
        }

        public long MaximumProgress
        {
            get { return this.maximumProgress; }
            set { this.maximumProgress = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public int ImageIndex
        {
            get { return this.imageIndex; }
            set { this.imageIndex = value; }
        }
    }

    /// <summary>
    /// Represents an objeect containing information about subAction.
    /// </summary>
    public class ProgressSubAction : ProgressAction
    {
        /// <summary>
        /// Declared with "new", so it hides the base member rather than overriding it. A call
        /// through a ProgressAction-typed reference still returns false, which is why the grid
        /// checks the runtime type with "is" instead.
        /// </summary>
        public new Boolean IsSubAction
        {
            get { return true; }
        }

        public ProgressSubAction()
            : base()
        {
        }
    }
}
