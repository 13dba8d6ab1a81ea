/*
 * Shows an IValleTraCollection in a read-only, full-row-select DataGridView that runs in virtual
 * mode. Setting Collection sets RowCount and may start a BackgroundWorker, which reads one item at
 * each page boundary and reports progress. If the user scrolls during that load, a flag makes the
 * worker pause so the user's cell requests are served first. Column layout comes from a
 * GridDefinition: LoadStructureFromGridDefinition builds the columns from it, and width and
 * display-index changes are written back to it. Header clicks change the sort state and raise an
 * event, and headers get arrow and flag glyphs, drawn entirely by hand when visual styles are off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Quaretix.ValleTra.Modules;
using Quaretix.ValleTra.Designer.GUI.Components.Properties;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
  /// <summary>
  /// Virtual-mode grid over an IValleTraCollection. Rows are not bound; the background loader only
  /// touches the collection page by page so later cell requests find the data ready.
  /// </summary>
  public class AVDataGrid : DataGridView
  {
    /// <summary>
    /// Column layout source, created in the constructor and looked up by grid column index in the
    /// header, sort, width and display-index handlers.
    /// </summary>
    private GridDefinition   gridDefinition;
    private IValleTraCollection collection;
    //
    private int             sortedColumn             = -1;
    private SortDirection   sortedDirection          = SortDirection.Ascending;
    private bool            enableSorting            = true;
    /// <summary>
    /// Header column under the mouse for hot-tracking, used only when visual styles are off; -1
    /// when there is none.
    /// </summary>
    private int             activeHeader             = -1;
    /// <summary>
    /// Holds one image at index 0, drawn for rows whose state is ADD or CHANGED.
    /// </summary>
    private ImageList       stateImages              = new ImageList();
    //
    private int             pageSize                 = 5000;
    /// <summary>
    /// True from StartBackgroundDataLoader until the worker completes; while it is set, a second
    /// start is refused.
    /// </summary>
    private bool            fetching                 = false;
    /// <summary>
    /// Set on the UI thread when the user scrolls during a load, and cleared by the worker once it
    /// has paused.
    /// </summary>
    private bool            scrolling                = false;    
    //
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Non-null only while a load runs; it is cleared on completion so a later Collection
    /// assignment can start another load.
    /// </summary>
    private BackgroundWorker backgroundDataLoader    = null;
    //
    public event PaintCellBitmap            OnPaintCellBitmap;
    public event PaintCellStateBitmap       OnPaintCellStateBitmap;
    public event BackgroundDataLoadStart    OnBackgroundDataLoadStart;
    public event BackgroundDataLoadFinish   OnBackgroundDataLoadFinish;
    public event BackgroundDataLoadProgress OnBackgroundDataLoadProgress;
    public event SortedColumnChanged        OnSortedColumnChanged;
    //
    public enum EnumState { NOTCHANGED, CHANGED, ADD };
    //
    public delegate void PaintCellBitmap(object sender, PaintCellBitmapEventArgs e);
    public delegate void PaintCellStateBitmap(object sender, PaintCellStateBitmapEventArgs e);
    //
    public delegate void BackgroundDataLoadStart(object sender, EventArgs e);
    public delegate void BackgroundDataLoadFinish(object sender, RunWorkerCompletedEventArgs e);
    public delegate void BackgroundDataLoadProgress(object sender, ProgressChangedEventArgs e);
    public delegate void SortedColumnChanged(object sender, SortedColumnChangedEventArgs e);
    //
    // Public
    //
    public AVDataGrid()
    {
      BorderStyle = BorderStyle.None;
      ColumnHeadersDefaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);      
      DefaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
      AlternatingRowsDefaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
      AlternatingRowsDefaultCellStyle.BackColor = VisualStyleInformation.IsSupportedByOS && VisualStyleInformation.IsEnabledByUser ? Color.FromName("ControlLight") : Color.FromArgb(227, 225, 219);
      RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
      RowHeadersVisible = false;
      SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      ShowEditingIcon = false;
      AllowUserToAddRows = false;
      AllowUserToDeleteRows = false;
      AllowUserToOrderColumns = false;
      AllowUserToResizeColumns = true;
      AllowUserToResizeRows = false;
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
      AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
      ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      ReadOnly = true;
      EditMode = DataGridViewEditMode.EditProgrammatically;
      VirtualMode = true;
      BackgroundColor = Color.FromName("Window");      
      EnableHeadersVisualStyles = true;      
      // This later assignment wins, so users can drag columns into a new order, which
      // OnColumnDisplayIndexChanged stores in the definition.
      AllowUserToOrderColumns = true;
      //
      stateImages.Images.Add(Resources.product_green);
      //
      gridDefinition = new GridDefinition(this);                              
    }

    private void StartBackgroundDataLoader()
    {
      // Returns without starting when there is no collection or a load is already under way, so
      // assigning a new collection mid-load does not restart loading.
      if (collection == null || fetching || backgroundDataLoader != null)
        return;
      //

      backgroundDataLoader = new BackgroundWorker();
      backgroundDataLoader.WorkerSupportsCancellation = true;
      backgroundDataLoader.WorkerReportsProgress = true;
      backgroundDataLoader.DoWork += new DoWorkEventHandler(backgroundDataLoader_DoWork);
      backgroundDataLoader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundDataLoader_RunWorkerCompleted);
      backgroundDataLoader.ProgressChanged += new ProgressChangedEventHandler(backgroundDataLoader_ProgressChanged);      
      //
      if (OnBackgroundDataLoadStart != null)
        OnBackgroundDataLoadStart(this, null);
      //
      fetching = true;
      backgroundDataLoader.RunWorkerAsync();
    }

    /// <summary>
    /// Relays worker progress on the UI thread. ProgressPercentage carries the row index reached,
    /// not a percentage, and UserState is true when the report came from a scroll pause.
    /// </summary>
    private void backgroundDataLoader_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (OnBackgroundDataLoadProgress != null)
        OnBackgroundDataLoadProgress(this, e);
    }

    /// <summary>
    /// Runs when the worker ends, whether it finished, was cancelled or failed, and e tells which.
    /// Clearing fetching and the worker reference lets a later StartBackgroundDataLoader call run
    /// again.
    /// </summary>
    private void backgroundDataLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      fetching = false;
      //
      if (OnBackgroundDataLoadFinish != null)
        OnBackgroundDataLoadFinish(this, e);
      //
      backgroundDataLoader = null;
    }

    private void backgroundDataLoader_DoWork(object sender, DoWorkEventArgs e)
    {
      // Joining the current thread with a timeout blocks it for 200 ms, giving the UI's first cell
      // requests a head start before the loader begins.
      Thread.CurrentThread.Join(200); // UI fast scrolling workaround      
      // Starts at pageSize, skipping the first page. With pageSize 5000 and 12000 items, it reads
      // rows 5000 and 10000, then stops at 15000; with 4000 items the loop never runs.
      int i = pageSize;
      //      
      while (i < collection.Count)
      {
        // A CancelFetching request is seen only here, once per pass, so it can wait out a 1000 ms
        // scroll pause that is already running.
        if (backgroundDataLoader.CancellationPending)
        {
          e.Cancel = true;
          return;
        }
        //
        if (scrolling)
        {
          // In this branch i is not advanced, so the same page is read once the pause ends.
          backgroundDataLoader.ReportProgress(Math.Min(i, collection.Count), true);
          scrolling = false;
          //
          Thread.CurrentThread.Join(1000); // User forced a UI scrolling, lets this user have the data first
        }        
        else
        {
          // Positioning the collection and reading its current item is what touches the page; the
          // item itself is not kept.
          collection.RecNo = i;
          object o = collection.CurrentItem();
          backgroundDataLoader.ReportProgress(Math.Min(i, collection.Count), false);
          i += pageSize;
        }
      }
    }

    //
    // Protected
    //
    protected override void OnScroll(ScrollEventArgs e)
    {
      // Scrolls are flagged only while a load runs, so a scroll with no load in progress leaves
      // the worker state alone.
      if (fetching)
        scrolling = true;
      //
      base.OnScroll(e);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      // Double clicks inside the column-header band are swallowed, so they never reach row
      // double-click handling.
      if (e.Y > ColumnHeadersHeight)
        base.OnMouseDoubleClick(e);
    }

    /// <summary>
    /// A left click on a sortable header flips the direction if the column is already sorted;
    /// otherwise it moves the sort to that column and keeps the direction. For example, column 2
    /// ascending, click 2 gives descending, then click 4 gives column 4 descending.
    /// </summary>
    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
      base.OnColumnHeaderMouseClick(e);
      //
      if (enableSorting)
      {
        // A column found in the definition overrides this with its own CanSort; columns not found
        // stay sortable.
        bool sortable = enableSorting;
        //
        if (gridDefinition != null)
        {
          GridColumn column = gridDefinition.GetColumnByIndex(e.ColumnIndex);
          //
          if (column != null)
            sortable = column.CanSort;
        }
        //
        if (e.Button == MouseButtons.Left && sortable)
        {
          if (e.ColumnIndex == sortedColumn)
            sortedDirection = sortedDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
          else
            sortedColumn = e.ColumnIndex;
          //
          Invalidate();
          //
          gridDefinition.ColumnsChanged = true;
          //
          if (OnSortedColumnChanged != null)
            OnSortedColumnChanged(this, new SortedColumnChangedEventArgs(sortedColumn, sortedDirection, gridDefinition.Columns[sortedColumn].PropertyFullName));
        }
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // In the designer no data is shown. The control paints its name and the definition ID, or
      // "[unknown]" in place of the whole ID line when there is no definition.
      if (DesignMode)
      {
        e.Graphics.FillRectangle(new SolidBrush(Color.White), ClientRectangle);
        //
        string debugGridInfo = "Grid ID: ";
        if (gridDefinition != null)
          debugGridInfo += gridDefinition.ID.ToString();
        else
          debugGridInfo = "[unknown]";
        e.Graphics.DrawString(Name + "\r\n\r\n" + debugGridInfo, new Font("Tahoma", 8.0F), new SolidBrush(Color.Black), new PointF(5, 5));
      }
      else
        base.OnPaint(e);
    }

    /// <summary>
    /// Hot-tracks sortable headers only when visual styles are off, since only then are headers
    /// custom painted with the activeHeader gradient. Without a definition, any header can become
    /// active.
    /// </summary>
    protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
    {
      // Headers
      //      
      if (activeHeader != e.ColumnIndex && e.RowIndex == -1 && (!VisualStyleInformation.IsSupportedByOS || !VisualStyleInformation.IsEnabledByUser))
      {
        if (gridDefinition != null)
        {
          GridColumn column = gridDefinition.GetColumnByIndex(e.ColumnIndex);
          //
          if (column != null)
            if (column.CanSort)
            {
              activeHeader = e.ColumnIndex;
              Invalidate(GetCellDisplayRectangle(activeHeader, e.RowIndex, true));
            }
        }
        else
        {
          activeHeader = e.ColumnIndex;
          Invalidate(GetCellDisplayRectangle(activeHeader, e.RowIndex, true));
        }
      }
      base.OnCellMouseEnter(e);
    }

    protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
    {
      // Repaints the previously active header so its hot gradient is removed.
      if (activeHeader > -1 && (!VisualStyleInformation.IsSupportedByOS || !VisualStyleInformation.IsEnabledByUser))
      {
        int HAF = activeHeader;
        activeHeader = -1;
        Invalidate(GetCellDisplayRectangle(HAF, e.RowIndex, true));
      }
      base.OnCellMouseLeave(e);
    }

    /// <summary>
    /// Draws the header caption on one line, centred vertically and trimmed with an ellipsis when
    /// it is too wide for bounds.
    /// </summary>
    private void PaintHeaderContent(DataGridViewCellPaintingEventArgs e, Rectangle bounds)
    {
      using (StringFormat textFormat = new StringFormat())
      {
        textFormat.Alignment = StringAlignment.Near;
        textFormat.LineAlignment = StringAlignment.Center;
        textFormat.FormatFlags = StringFormatFlags.NoWrap;
        textFormat.Trimming = StringTrimming.EllipsisCharacter;
        //
        using (SolidBrush textBrush = new SolidBrush(e.CellStyle.ForeColor))
          e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, textBrush, bounds, textFormat);
      }
    }

    /// <summary>
    /// Header cells (row -1) are made bold. With visual styles off they are drawn entirely here;
    /// otherwise the default paint runs and a glyph is drawn over it. Data cells get the sort tint,
    /// are made bold when selected, and can receive handler images.
    /// </summary>
    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
      // Paint headers
      //            
      if (e.RowIndex == -1)
      {
        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
        //
        if (VisualStyleDisabled())
        {
          LinearGradientBrush headerBackgroundBrush = null;
          try
          {
            // The hot header gets the active-caption gradient, which takes precedence over the
            // sorted-column look.
            if (e.ColumnIndex == activeHeader)
              headerBackgroundBrush = new LinearGradientBrush(e.CellBounds, SystemColors.ControlLightLight, SystemColors.GradientActiveCaption, 90.0F);
            else if (e.ColumnIndex == sortedColumn && enableSorting)
            {
              Color baseColor = SystemColors.ControlLight;
              // Darkens the sorted header by 30 per channel; each channel stops at zero.
              headerBackgroundBrush = new LinearGradientBrush(e.CellBounds, SystemColors.ControlLightLight, Color.FromArgb(Math.Max(0, baseColor.R - 30), Math.Max(0, baseColor.G - 30), Math.Max(0, baseColor.B - 30)), 90.0F);
            }
            else
              headerBackgroundBrush = new LinearGradientBrush(e.CellBounds, SystemColors.ControlLightLight, SystemColors.ControlLight, 90.0F);
            //
            e.Graphics.FillRectangle(headerBackgroundBrush, e.CellBounds);
          }
          finally
          {
            if (headerBackgroundBrush != null)
              headerBackgroundBrush.Dispose();
          }
          //
          using (Pen penBorders = new Pen(GridColor))
          {
            Rectangle rect = e.CellBounds;
            // Shrinking the height by one and shifting every column but the first displayed one
            // left by one makes neighbouring borders overlap instead of doubling.
            rect.Height -= 1;
            //
            if (Columns[e.ColumnIndex].DisplayIndex > 0)
              rect.X -= 1;
            //
            e.Graphics.DrawRectangle(penBorders, rect);
          } // using
          //
          // Paint content
          //
          Rectangle bounds = e.CellBounds;
          // A 2 px inset on each side keeps the text off the borders.
          bounds.X += 2;
          bounds.Width -= 4;
          //
          if (e.ColumnIndex == sortedColumn && enableSorting)
          {
            DoPaintHeaderSortArrow(e.Graphics, e.CellBounds);
            // Reserves 16 px on the right for the glyph so the caption does not run under it.
            bounds.Width -= 16;
          }
          else if (gridDefinition != null)
          {
            GridColumn column = gridDefinition.GetColumnByIndex(e.ColumnIndex);
            //
            if (column != null && column.CanSort && enableSorting)
            {
              DoPaintHeaderSortFlag(e.Graphics, e.CellBounds);
              bounds.Width -= 16;
            }
          }
          //
          PaintHeaderContent(e, bounds);
          e.Handled = true;
        }
        else
        {
          // On the themed path, the sorted column's arrow leaves the enableSorting check to
          // DoPaintHeaderSortArrow, and the flag is drawn for each definition column with CanSort.
          e.Paint(e.CellBounds, DataGridViewPaintParts.All);
          //
          if (e.ColumnIndex == sortedColumn)
            DoPaintHeaderSortArrow(e.Graphics, e.CellBounds);
          else if (gridDefinition != null)
          {
            GridColumn column = gridDefinition.GetColumnByIndex(e.ColumnIndex);
            //
            if (column != null && column.CanSort)
              DoPaintHeaderSortFlag(e.Graphics, e.CellBounds);
          }
          //
          e.Handled = true;
        }
      }
      // End headers
      //            
      if (e.RowIndex >= 0 && e.ColumnIndex == sortedColumn && enableSorting)
      {
        // Cells in the sorted column are 5 darker per channel; each channel stops at zero.
        e.CellStyle.BackColor = Color.FromArgb(Math.Max(0, e.CellStyle.BackColor.R - 5), Math.Max(0, e.CellStyle.BackColor.G - 5), Math.Max(0, e.CellStyle.BackColor.B - 5));
      }
      // Selected      
      if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
      {
        // Selected cells in any row, headers included, are drawn in bold.
        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
      }

      // Paint rows
      //            
      if (e.RowIndex > -1)
      {
        // The handler sets image list, index and offset on the args. Default painting runs first,
        // so the image lands over the cell contents, and nothing is drawn while ImageIndex stays
        // -1 or ImageList is null.
        if (OnPaintCellBitmap != null)
        {
          PaintCellBitmapEventArgs ePCB = new PaintCellBitmapEventArgs(e, -1, null, 0, 0);
          OnPaintCellBitmap(this, ePCB);
          
          e.Paint(e.CellBounds, DataGridViewPaintParts.All);
          e.Handled = true;

          if (ePCB.ImageIndex > -1 && ePCB.ImageList != null)
            ePCB.ImageList.Draw(e.Graphics, e.CellBounds.X + ePCB.ImageXPos, e.CellBounds.Y + ePCB.ImageYPos, ePCB.ImageIndex);
        }
        //
        if (e.ColumnIndex == 0)
        {
          // The state icon goes only in the first column, drawn at the cell's top-left corner.
          if (OnPaintCellStateBitmap != null)
          {
            PaintCellStateBitmapEventArgs ePCSB = new PaintCellStateBitmapEventArgs();
            ePCSB.RowID = e.RowIndex;
            OnPaintCellStateBitmap(this, ePCSB);
            //
            if (!e.Handled)
            {
              e.Paint(e.CellBounds, DataGridViewPaintParts.All);
              e.Handled = true;
            }
            //
            switch (ePCSB.State)
            {
              case (int)EnumState.ADD:
                stateImages.Draw(e.Graphics, e.CellBounds.X, e.CellBounds.Y, 0);
                break;
              case (int)EnumState.CHANGED:
                stateImages.Draw(e.Graphics, e.CellBounds.X, e.CellBounds.Y, 0);
                break;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// True when the OS lacks visual styles or the user turned them off; the same test appears
    /// inline in the constructor and the mouse handlers.
    /// </summary>
    private static bool VisualStyleDisabled()
    {      
      return !VisualStyleInformation.IsSupportedByOS || !VisualStyleInformation.IsEnabledByUser;
    }

    /// <summary>
    /// Copies the new width into the matching definition column, so the layout survives a later
    /// LoadStructureFromGridDefinition.
    /// </summary>
    protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
    {
      GridColumn col = gridDefinition.GetColumnByIndex(e.Column.Index);
      //
      if (col != null)
        col.Width = e.Column.Width;
      //
      base.OnColumnWidthChanged(e);
    }

    /// <summary>
    /// After base handling, stores the new display index in the matching definition column in the
    /// same way.
    /// </summary>
    protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
    {
      base.OnColumnDisplayIndexChanged(e);
      GridColumn col = gridDefinition.GetColumnByIndex(e.Column.Index);
      //
      if (col != null)
        col.DisplayIndex = e.Column.DisplayIndex;
    }

    /// <summary>
    /// Draws a small bevelled triangle near the right edge, pointing down for Descending and up for
    /// Ascending. For example, a header height of 22 gives top = (22 - 6) / 2 = 8, and the glyph is
    /// 7 px wide, ending 10 px from the right.
    /// </summary>
    private void DoPaintHeaderSortArrow(Graphics g, Rectangle rect)
    {
      if (enableSorting && sortedColumn > -1)
      {
        // Also ignores a sortedColumn set past the last column through the SortedColumn property.
        if (sortedColumn >= 0 && sortedColumn <= Columns.Count - 1)
        {
          const int gapFromRight = 10;
          const int gapFromTop = 6;
          int top = (rect.Height - gapFromTop) / 2;
          //
          if (sortedDirection != SortDirection.Ascending)
          {
            using (Pen darkBorderPen = new Pen(SystemColors.ButtonShadow))
            {
              g.DrawLine(darkBorderPen, rect.X + rect.Width - gapFromRight, top, rect.X + rect.Width - gapFromRight - 7, top);
              g.DrawLine(darkBorderPen, rect.X + rect.Width - gapFromRight - 7, top + 1, rect.X + rect.Width - gapFromRight - 4, top + gapFromTop);
            } // using                        
            using (Pen lightBorderPen = new Pen(SystemColors.ButtonHighlight))
              g.DrawLine(lightBorderPen, rect.X + rect.Width - gapFromRight - 3, top + gapFromTop, rect.X + rect.Width - gapFromRight, top + 1);
          }
          else
          {
            using (Pen lightBorderPen = new Pen(SystemColors.ButtonHighlight))
            {
              g.DrawLine(lightBorderPen, rect.X + rect.Width - gapFromRight, top + 7, rect.X + rect.Width - gapFromRight - 7, top + 7);
              g.DrawLine(lightBorderPen, rect.X + rect.Width - gapFromRight - 3, top, rect.X + rect.Width - gapFromRight, top + gapFromTop);
            } // using                        
            using (Pen darkBorderPen = new Pen(SystemColors.ButtonShadow))
              g.DrawLine(darkBorderPen, rect.X + rect.Width - gapFromRight - 7, top + gapFromTop, rect.X + rect.Width - gapFromRight - 4, top);
          }
        }
      }
    }

    /// <summary>
    /// Draws a tiny two-tone mark 13 px from the right edge of a sortable header that is not the
    /// sorted one; with a height of 22, its top row is at (22 - 3) / 2 = 9.
    /// </summary>
    private void DoPaintHeaderSortFlag(Graphics g, Rectangle rect)
    {
      using (Pen darkBorderPen = new Pen(SystemColors.ButtonShadow))
      {
        const int gapFromRight = 13;
        const int gapFromBottom = 3;
        int bottom = (rect.Height - gapFromBottom) / 2;
        //
        g.DrawLine(darkBorderPen, rect.X + rect.Width - gapFromRight, bottom, rect.X + rect.Width - gapFromRight - 2, bottom);
        g.DrawLine(darkBorderPen, rect.X + rect.Width - gapFromRight - 2, bottom + 1, rect.X + rect.Width - gapFromRight - 2, bottom + 2);
      } // using

      using (Pen lightBorderPen = new Pen(SystemColors.ButtonHighlight))
      {
        const int gapFromRight = 13;
        const int gapFromBottom = 3;
        int bottom = (rect.Height - gapFromBottom) / 2;
        //
        g.DrawLine(lightBorderPen, rect.X + rect.Width - gapFromRight - 1, bottom + 2, rect.X + rect.Width - gapFromRight, bottom + 2);
        g.DrawLine(lightBorderPen, rect.X + rect.Width - gapFromRight, bottom + 2, rect.X + rect.Width - gapFromRight, bottom + 1);
      } // using
    }

    protected override void WndProc(ref Message m)
    {
      // Skipping background erasure leaves the client area to be covered by OnPaint and cell
      // painting, with no separate erase pass.
      if (m.Msg == 0x14) // WM_ERASEBKGND
        return;
      //
      base.WndProc(ref m);
    }
    //
    //Properties
    //
    public GridDefinition GridDefinition
    {
      set
      {
        gridDefinition = value;
      }
      get
      {
        return gridDefinition;
      }
    }

    public int PageSize
    {
      set
      {
        pageSize = value;
      }
      get
      {
        return pageSize;
      }
    }

    public IValleTraCollection Collection
    {
      // A non-null collection sizes the virtual grid to its Count and, when pageSize is positive,
      // starts the loader; null leaves RowCount unchanged.
      set
      {
        this.collection = value;
        //
        if (this.collection != null)
        {
          RowCount = collection.Count;
          //
          if (pageSize > 0)
            StartBackgroundDataLoader();
        }
      }
      get
      {
        return collection;
      }
    }

    /// <summary>
    /// Only requests cancellation; fetching stays true until the completion handler runs.
    /// </summary>
    public void CancelFetching()
    {
      if (backgroundDataLoader != null)
        backgroundDataLoader.CancelAsync();
    }

    public int SortedColumn
    {
      // Repaints only when the value changes, and does not raise OnSortedColumnChanged, which only
      // header clicks do.
      set
      {
        if (sortedColumn != value)
        {
          sortedColumn = value;
          Invalidate();
        }
      }
      get
      {
        return sortedColumn;
      }
    }

    public SortDirection SortDirection
    {
      set
      {
        if (sortedDirection != value)
        {
          sortedDirection = value;
          Invalidate();
        }
      }
      get
      {
        return sortedDirection;
      }
    }

    public bool Fetching
    {
      get
      {
        return fetching;
      }
    }

    public bool LoadStructureFromGridDefinition()
    {
      // Clearing all columns also clears the grid's rows, so the row count is saved here and
      // restored at the end.
      int rowCountBk = RowCount;
      //
      if (gridDefinition.Columns.Count == 0)
        if (!gridDefinition.RefreshColumns())
          return false;
      //
      Columns.Clear();
      // Sorting by DisplayIndex makes definition order match the new grid column order; for
      // example, DisplayIndex values 2, 0, 1 are ordered 0, 1, 2, and grid columns 0, 1, 2 are
      // built in that order.
      gridDefinition.Columns.Sort(new ColumnComparer());
      ColumnCount = gridDefinition.Columns.Count;
      //
      for (int i = 0; i <= gridDefinition.Columns.Count - 1; i++)
      {
        // Stores each definition column's grid index, which is the index the other handlers pass
        // to GetColumnByIndex.
        gridDefinition.Columns[i].Index = Columns[i].Index;
        //
        Columns[i].HeaderText = gridDefinition.Columns[i].Name;
        Columns[i].Name = gridDefinition.Columns[i].Name;
        Columns[i].DefaultCellStyle.Alignment = gridDefinition.Columns[i].Alignment;
        Columns[i].Visible = gridDefinition.Columns[i].Visible;
        Columns[i].Width = gridDefinition.Columns[i].Width;
        Columns[i].DisplayIndex = gridDefinition.Columns[i].DisplayIndex;
      }
      //
      gridDefinition.ColumnsChanged = false;
      RowCount = rowCountBk;
      return true;
    }

    /// <summary>
    /// Uses the theme's odd-line colour for default rows and its even-line colour for alternating
    /// rows.
    /// </summary>
    public void GetColorsFromColorManager()
    { 
      DefaultCellStyle.BackColor = ThemeColorManager.GetColorElementData(ColorElement.GridOddLineBackground).FirstColor;
      AlternatingRowsDefaultCellStyle.BackColor = ThemeColorManager.GetColorElementData(ColorElement.GridEvenLineBackground).FirstColor;
    }
    
    public bool EnableSorting
    {
      // Always repaints, so headers and sorted cells pick up the new setting.
      set
      {
        enableSorting = value;
        Invalidate();
      }
      get
      {
        return enableSorting;
      }
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AVDataGrid));
        this.stateImages = new System.Windows.Forms.ImageList(this.components);
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // stateImages
        // 
        this.stateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImages.ImageStream")));
        this.stateImages.TransparentColor = System.Drawing.Color.Transparent;
        this.stateImages.Images.SetKeyName(0, "");
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);

    }
  } // public class     
}
