/*
 * Lets the user create thumbnails for the products whose rows are selected in a codebook grid,
 * either one product at a time or all at once. When the form is shown, UpdateGui copies the
 * selected rows into sCol, and UpdateGuiData loads the current product's large picture from the
 * SQL file system into the thumbnail tool. The scroll bar moves RowID through sCol. ApplyPicture
 * writes the tool's thumbnail as a JPEG to the temp folder, stores it as a new file at the product
 * level, links it to the product and saves both. Infrastructure and CodeBook must be set before
 * the form is shown, and ApplyPicture relies on UpdateGuiData having just loaded the same
 * product's files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Codebooks;
using System.IO;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.WaitForm;
using Quaretix.ValleTra.Designer.DesignerGlobalConstants;

namespace Quaretix.ValleTra.Designer.Modules
{
  public class ThumbFormAll : Form
  {
    #region Variables
    // Zdroj objektu s daty
    private DesignerInfrastructure _Infrastructure = null;
    /// <summary>
    /// Supplies the grid whose selected rows are processed, and DataCollection, which is indexed by
    /// the same grid row index to get each Product.
    /// </summary>
    BaseCodebook _CodeBook = null;
    /// <summary>
    /// Created on first use by UpdateGuiData and reloaded for each product. ApplyPicture deletes
    /// and creates files through the same instance, so it works on whichever product was loaded
    /// last.
    /// </summary>
    SQLFileSystem sqlFileSystem = null;

    /// <summary>
    /// Selected rows keyed by grid row index. SortedList keeps them in grid order, so scroll
    /// position k maps to sCol.Keys[k]. Rows are removed from it as btnApply_Click applies them.
    /// </summary>
    SortedList<int, DataGridViewRow> sCol = new SortedList<int, DataGridViewRow>();
    /// <summary>
    /// A position within sCol, not a grid row index. For example, with grid rows 4, 7 and 9
    /// selected, RowID 1 means grid row 7.
    /// </summary>
    int RowID = 0;

    /// <summary>Pokud je true, nejsou události zpracovány.</summary>
    private bool EventsDisabled = false;

    private System.ComponentModel.IContainer components = null;
    private Panel panel1;
    private Button btnClose;
    private Button btnApplyAll;
    private Button btnApply;
    private Panel panel3;
    private MKThumbnailTool tool;
    private Panel panel2;
    private Label lThumbnail;
    private Label lPicture;
    private HScrollBar hScrollBar;
    private AVThickPanel hPanel;

    #endregion

    #region Constructors & Destructor
    public ThumbFormAll()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Zaktualizuje grafické prvky
    /// </summary>
    private void UpdateGuiData()
    {
      // The grid row index is used directly as the index into DataCollection.
      Product Product = _CodeBook.DataCollection[sCol.Keys[RowID]] as Product;

      if (sqlFileSystem == null) sqlFileSystem = new SQLFileSystem(_Infrastructure);
      // The file system is cleared and reloaded with this product's files on every call, and
      // ApplyPicture later works against that loaded state.
      sqlFileSystem.Clear();
      sqlFileSystem.LoadFilesFromLevel(SQLLevels.slProduct, Product.IDProduct);
      // najit pouze velke obrazky
      SQLFile xPictures = null;

      // Pokud je u produktu ulozen obrazek, sql filesystem ho najde.
      if (!string.IsNullOrEmpty(Product.IDPicture))
      {
        xPictures = sqlFileSystem.GetFileByID(Product.IDPicture);
      }

      // A picture whose data is null is treated like a missing one: the tool and both apply
      // buttons are disabled and the thumbnail label gets an empty name.
      if (xPictures != null && xPictures.Data != null)
      {
        // povolit thumbnail tool
        tool.Enabled = true;

        // preved z pole byte do streamu a ten pak na obrazek
        MemoryStream ms = new MemoryStream(xPictures.Data);
        Image img;
        try
        {
          using (Image src = Image.FromStream(ms))
          {
            // Copying into a new Bitmap detaches the image from the stream, because an image made
            // by Image.FromStream needs its stream kept open; the stream can then be disposed.
            img = new Bitmap(src);
          }
          ms.Close();
        }
        finally
        {
          if (ms != null) ms.Dispose();
        }

        lPicture.Text = String.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(2583), Product.CatalogueNumber, Product.Name);
        lThumbnail.Text = String.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(2584), Product.Picture);

        btnApply.Enabled = true;
        btnApplyAll.Enabled = true;

        tool.UpdateGuiData(img);
      }
      else
      {
        lPicture.Text = String.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(2583), Product.CatalogueNumber, Product.Name);
        lThumbnail.Text = String.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(2584), string.Empty);
        tool.Enabled = false;
        btnApply.Enabled = false;
        btnApplyAll.Enabled = false;
      }
    }

    /// <summary>
    /// Updatuje data v gui
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="Proportional"></param>
    /// <param name="isWidth"></param>
    /// <param name="pictureSize"></param>
    private void UpdateGuiData(int width, int height, bool Proportional, bool isWidth, Constants.EnumPictureSize pictureSize)
    {
      // Used only by btnApplyAll_Click. Besides loading the product's picture, it passes the batch
      // size settings to the tool. A missing picture or any exception leaves the tool disabled,
      // which the batch loop reads as a reason to skip this product.
      try
      {
        Product Product = _CodeBook.DataCollection[sCol.Keys[RowID]] as Product;

        if (sqlFileSystem == null) sqlFileSystem = new SQLFileSystem(_Infrastructure);
        sqlFileSystem.Clear();
        sqlFileSystem.LoadFilesFromLevel(SQLLevels.slProduct, Product.IDProduct);
        // najit pouze velke obrazky
        SQLFile xPictures = null;

        // Pokud je u produktu ulozen obrazek, sql filesystem ho najde.
        if (!string.IsNullOrEmpty(Product.IDPicture))
        {
          xPictures = sqlFileSystem.GetFileByID(Product.IDPicture);
        }

        if (xPictures != null)
        {
          // povolit thumbnail tool
          tool.Enabled = true;

          // preved z pole byte do streamu a ten pak na obrazek
          MemoryStream ms = new MemoryStream(xPictures.Data);
          Image img;
          try
          {
            using (Image src = Image.FromStream(ms))
            {
              img = new Bitmap(src);
            }
            ms.Close();
          }
          finally
          {
            if (ms != null) ms.Dispose();
          }          
          // Unlike the parameterless overload, the labels are formatted from the Tag templates set
          // in InitializeComponent, and the apply buttons are left as they are.
          lPicture.Text = String.Format(lPicture.Tag.ToString(), Product.Picture);
          lThumbnail.Text = String.Format(lThumbnail.Tag.ToString(), Product.Thumbnail);

          tool.UpdateGuiData(img, width, height, Proportional, isWidth, pictureSize);
        }
        else
        {
          tool.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure, "UpdateGuiData(" + width + "," + height + ", " + Proportional + ", " + isWidth + ")"); ;
        tool.Enabled = false;
      }
    }

    /// <summary>
    /// Called once from the Shown handler. A second call would throw, because SortedList.Add
    /// rejects the duplicate keys.
    /// </summary>
    private void UpdateGui()
    {
      tool.Infrastructure = _Infrastructure;

      for (int i = 0; i < _CodeBook.DataGrid.SelectedRows.Count; i++)
      {
        sCol.Add(_CodeBook.DataGrid.SelectedRows[i].Index, _CodeBook.DataGrid.SelectedRows[i]);
      }

      this.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(2562);
      hPanel.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(2562);
      btnApply.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(2581);
      btnApplyAll.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(2582);
      btnClose.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(74);

      // A range of 0..Count-1 with steps of 1 makes each scroll position one selected product; for
      // example, three selected rows give the values 0, 1 and 2.
      hScrollBar.Maximum = sCol.Count - 1; hScrollBar.Minimum = 0; hScrollBar.LargeChange = 1; hScrollBar.SmallChange = 1; hScrollBar.Value = 0;
      ThemeColorManager.ThemeForm(this);
    }

    // Metoda prida informace o velkem obrazku k Thumbnailu
    private void ApplyPicture()
    {
      // Does nothing when the product has no picture ID. It expects sqlFileSystem to hold this
      // same product's files, loaded by the preceding UpdateGuiData call.
      Product Product = CodeBook.DataCollection[sCol.Keys[RowID]] as Product;

      // ulozit
      if (!string.IsNullOrEmpty(Product.IDPicture))
      {
        // prejmenovat
        string Path = System.IO.Path.GetFileNameWithoutExtension(Product.Picture);
        // For example, Picture "chair.png" gives "chair_thumb.jpg", which becomes both the temp
        // file name and Product.Thumbnail.
        Path += "_thumb.jpg";

        string fPath = System.IO.Path.Combine(InstanceInfo.Infrastructure.DesignerPaths.Temp, Path);
        // An older temp file with the same name is removed first.
        if (System.IO.File.Exists(fPath)) System.IO.File.Delete(fPath);

        // ulozit do tempu            
        tool.Thumbnail.Save(fPath, System.Drawing.Imaging.ImageFormat.Jpeg);

        // jiz je zde thumbnail, smazat ho
        if (!string.IsNullOrEmpty(Product.IDThumbnail))
        {
          sqlFileSystem.DeleteFile(Product.IDThumbnail);
          Product.Thumbnail = string.Empty;
          Product.IDThumbnail = string.Empty;
        }

        // ulozit informaci o velkem obr. k thumbnailu
        SQLFile sqlPictures = sqlFileSystem.CreateFile(SQLLevels.slProduct, Product.IDProduct);
        MemoryStream ms = new MemoryStream();
        try
        {
          // vytvorit thumbnail              
          int DataWidth;
          int DataHeight;
          int ImageType;
          // Writes a thumbnail of the temp JPEG into ms and reports its size. The stream is
          // attached only when this returns true, but the width and height are stored further down
          // either way.
          if (ImageSelector.ImageProcessor.CreateThumbnailFromFile(fPath, ms, Infrastructure, out DataWidth, out DataHeight, out ImageType))
          {
            sqlPictures.AssignThumbnailFromStream(ms);
          }

          Product.Thumbnail = Path;
          Product.IDThumbnail = sqlPictures.ID.ToString();

          // The product is saved with the new thumbnail ID before ApplyChanges below commits the
          // file system changes.
          Product.Save();
          // update Layer
          sqlPictures.OriginalFileName = System.IO.Path.GetFileNameWithoutExtension(Product.Thumbnail);
          sqlPictures.OriginalExtension = System.IO.Path.GetExtension(fPath);
          sqlPictures.OriginalPath = System.IO.Path.GetDirectoryName(fPath);
          sqlFileSystem.SetFileDescription(sqlPictures, sqlPictures.OriginalExtension);
          sqlPictures.DataAssigned = true;
          // The file's data is the whole JPEG from the temp folder, next to the thumbnail attached
          // from ms above.
          sqlPictures.AssignDataFromFile(fPath);
          sqlPictures.DataWidth = DataWidth;
          sqlPictures.DataHeight = DataHeight;
          sqlPictures.ImageType = 0;
          sqlFileSystem.ApplyChanges();            
                    
          // After the stream is closed, the processed product's grid row is deselected, using its
          // grid index from sCol.
          ms.Close();
          ((CodeBook as BaseCodebook).DataGrid).Rows[sCol.Keys[RowID]].Selected = false;
        }
        finally
        {
          if (ms != null) ms.Dispose();
        }
      }
    }
    #endregion

    #region Form Events

    /// <summary>
    /// Shows the product at the new scroll position. It is ignored while btnApplyAll_Click runs its
    /// loop, and errors are logged.
    /// </summary>
    private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
    {
      try
      {
        if (!EventsDisabled)
        {
          RowID = e.NewValue;
          UpdateGuiData();
        }
      }
      catch(Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    /// <summary>
    /// Loading waits until the form is shown, so Infrastructure and CodeBook set after construction
    /// are in place.
    /// </summary>
    private void ThumbFormAll_Shown(object sender, EventArgs e)
    {
      try
      {
        UpdateGui();
        UpdateGuiData();
      }
      catch(Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      using (WaitFormHelper wf = new WaitFormHelper(Infrastructure, false))
      {
        try
        {
          wf.SetInfoLabel(Infrastructure.LanguageManager.GetString(526));
          wf.SetProgressBarMaxValue(1);
          wf.Show();
          
          ApplyPicture();
          // The applied product leaves the list, so the same RowID now points at the next product.
          sCol.RemoveAt(RowID);

          // When the last product has been applied, the form closes instead.
          if (sCol.Count > 0)
          {
            // For example, with three items and RowID 2, two remain and RowID is clamped to 1.
            if (RowID > sCol.Count - 1) RowID = sCol.Count - 1;
            hScrollBar.Maximum = sCol.Count - 1;
            // Setting Value in code does not raise Scroll, so UpdateGuiData is called directly.
            hScrollBar.Value = RowID;
            UpdateGuiData();
          }
          else
            this.Close();

          wf.SetProgressBarValue(1);
        }
        catch(Exception ex)
        {
          ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
        }
      }
    }

    /// <summary>
    /// Runs the same load-then-apply step for every product still in sCol with the tool's current
    /// size settings, then closes the form, even when an error stops the loop.
    /// </summary>
    private void btnApplyAll_Click(object sender, EventArgs e)
    {
      // Blocks hScrollBar_Scroll while the loop drives RowID and the scroll bar; the outer finally
      // resets it.
      EventsDisabled = true;
      try
      {
        int width = 0;
        int height = 0;
        // Proportional and the last-changed side are captured once, while the width and height are
        // read from the tool on each pass.
        bool Proportional = tool.Proportional;
        bool isWidth = tool.IsWidthLastChanged;

        try
        {
          using (WaitFormHelper wf = new WaitFormHelper(Infrastructure, false))
          {
            wf.SetInfoLabel(Infrastructure.LanguageManager.GetString(2580));
            wf.SetProgressBarMaxValue(sCol.Count);
            wf.Show();

            // sCol is not changed inside this loop, so positions stay stable. Products already
            // applied one by one are no longer in it.
            for(int i=0; i < sCol.Count; i++)
            {
              if (tool.PictureSize == Constants.EnumPictureSize.psPixels)
              {
                width = tool.ImgWidth;
                height = tool.ImgHeight;
              }
              else if (tool.PictureSize == Constants.EnumPictureSize.psPercent)
              {
                // Percent sizes are passed on; the tool turns them into pixels from product i's
                // image. For example, an 800 x 600 image at 25 % gives 200 x 150.
                width = tool.ImgWidth;
                height = tool.ImgHeight;
              }

              // RowID must be set before the call, because both UpdateGuiData and ApplyPicture
              // look up the product through it.
              RowID = i;
              hScrollBar.Value = RowID;
              UpdateGuiData(width, height, Proportional, isWidth, tool.PictureSize);

              // Aplikovani obrazku musi byt az po updatu v gui.
              if (tool.Enabled) ApplyPicture();
              
              // Progress receives the zero-based index, so the last pass reports Count - 1 of
              // Count.
              wf.SetProgressBarValue(i);
            }
          }
        }
        finally
        {
          // Closing sits in finally, so the form goes away even after an exception; the exception
          // then reaches the outer catch and is logged.
          this.Close();
        }
      }
      catch (Exception ex)
      {
        ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
      }
      finally
      {
        EventsDisabled = false;
      }
    }

    #endregion

    #region Properties
    public MKThumbnailTool Tool
    {
      get { return tool; }
    }

    /// <summary>
    /// Properties
    /// </summary>
    public DesignerInfrastructure Infrastructure
    {
      // Also handed to the thumbnail tool by UpdateGui, and used by the wait forms and by
      // thumbnail creation.
      set { _Infrastructure = value; }
      get { return _Infrastructure; }
    }
    /// <summary>
    /// Must be set before the form is shown; it supplies the selected rows and the products.
    /// </summary>
    public BaseCodebook CodeBook
    {
      set { _CodeBook = value; }
      get { return _CodeBook; }
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Labels carry their format templates in Tag. btnClose closes the form through
    /// DialogResult.Cancel when it is shown modally, and the bottom padding of 40 leaves room for
    /// the buttons anchored there.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel1 = new Panel();
      this.panel3 = new Panel();
      this.tool = new MKThumbnailTool();
      this.panel2 = new Panel();
      this.lThumbnail = new Label();
      this.lPicture = new Label();
      this.hScrollBar = new HScrollBar();
      this.hPanel = new AVThickPanel();
      this.btnClose = new Button();
      this.btnApplyAll = new Button();
      this.btnApply = new Button();
      this.panel1.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.panel3);
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(10, 10);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(353, 441);
      this.panel1.TabIndex = 0;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.tool);
      this.panel3.Dock = DockStyle.Fill;
      this.panel3.Location = new Point(0, 96);
      this.panel3.Name = "panel3";
      this.panel3.Size = new Size(353, 345);
      this.panel3.TabIndex = 1;
      // 
      // tool
      // 
      this.tool.Dock = DockStyle.Fill;
      this.tool.Infrastructure = null;
      this.tool.IsWidthLastChanged = false;
      this.tool.Location = new Point(0, 0);
      this.tool.Name = "tool";
      this.tool.Size = new Size(353, 345);
      this.tool.TabIndex = 1;
      this.tool.Thumbnail = null;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.lThumbnail);
      this.panel2.Controls.Add(this.lPicture);
      this.panel2.Controls.Add(this.hScrollBar);
      this.panel2.Controls.Add(this.hPanel);
      this.panel2.Dock = DockStyle.Top;
      this.panel2.Location = new Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(353, 96);
      this.panel2.TabIndex = 0;
      // 
      // lThumbnail
      // 
      this.lThumbnail.AutoSize = true;
      this.lThumbnail.Location = new Point(3, 55);
      this.lThumbnail.Name = "lThumbnail";
      this.lThumbnail.Size = new Size(183, 13);
      this.lThumbnail.TabIndex = 3;
      this.lThumbnail.Tag = "Náhled bude uložen pod názvem: {0}";
      this.lThumbnail.Text = "Náhled bude uložen pod názvem: {0}";
      // 
      // lPicture
      // 
      this.lPicture.AutoSize = true;
      this.lPicture.Location = new Point(3, 37);
      this.lPicture.Name = "lPicture";
      this.lPicture.Size = new Size(94, 13);
      this.lPicture.TabIndex = 2;
      this.lPicture.Tag = "Velký obrázek: {0}";
      this.lPicture.Text = "Velký obrázek: {0}";
      // 
      // hScrollBar
      // 
      this.hScrollBar.Dock = DockStyle.Bottom;
      this.hScrollBar.Location = new Point(0, 79);
      this.hScrollBar.Name = "hScrollBar";
      this.hScrollBar.Size = new Size(353, 17);
      this.hScrollBar.TabIndex = 1;
      this.hScrollBar.Scroll += new ScrollEventHandler(this.hScrollBar_Scroll);
      // 
      // hPanel
      // 
      this.hPanel.BackColor = SystemColors.ControlDark;
      this.hPanel.ColorGradientEnd = SystemColors.ControlLight;
      this.hPanel.ColorGradientStart = SystemColors.ControlLightLight;
      this.hPanel.Dock = DockStyle.Top;
      this.hPanel.DoubleBufferedEnabled = true;
      this.hPanel.DrawBottomLine = true;
      this.hPanel.DrawGradient = false;
      this.hPanel.DrawLeftLine = true;
      this.hPanel.DrawRightLine = true;
      this.hPanel.DrawTopLine = true;
      this.hPanel.Font = new Font("Arial", 12F, FontStyle.Bold);
      this.hPanel.ForeColor = Color.White;
      this.hPanel.FrameBottomColor = Color.Gray;
      this.hPanel.FrameLeftColor = Color.Gray;
      this.hPanel.FrameRightColor = Color.Gray;
      this.hPanel.FrameTopColor = Color.Gray;
      this.hPanel.GradientAngle = 90F;
      this.hPanel.HorizontalStringAlignment = StringAlignment.Near;
      this.hPanel.Image = null;
      this.hPanel.ImageXPos = 4;
      this.hPanel.ImageYPos = 3;
      this.hPanel.Location = new Point(0, 0);
      this.hPanel.Name = "hPanel";
      this.hPanel.Size = new Size(353, 25);
      this.hPanel.TabIndex = 0;
      this.hPanel.Text = "avThickPanel1";
      this.hPanel.VerticalStringAlignment = StringAlignment.Center;
      // 
      // btnClose
      // 
      this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnClose.DialogResult = DialogResult.Cancel;
      this.btnClose.Location = new Point(288, 457);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new Size(75, 23);
      this.btnClose.TabIndex = 4;
      this.btnClose.Text = "Zavřít";
      this.btnClose.UseVisualStyleBackColor = true;
      // 
      // btnApplyAll
      // 
      this.btnApplyAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnApplyAll.Location = new Point(101, 457);
      this.btnApplyAll.Name = "btnApplyAll";
      this.btnApplyAll.Size = new Size(100, 23);
      this.btnApplyAll.TabIndex = 2;
      this.btnApplyAll.Text = "Aplikovat na vše";
      this.btnApplyAll.UseVisualStyleBackColor = true;
      this.btnApplyAll.Click += new EventHandler(this.btnApplyAll_Click);
      // 
      // btnApply
      // 
      this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnApply.Location = new Point(207, 457);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new Size(75, 23);
      this.btnApply.TabIndex = 3;
      this.btnApply.Text = "Aplikovat";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new EventHandler(this.btnApply_Click);
      // 
      // ThumbFormAll
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(373, 491);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.btnApplyAll);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Name = "ThumbFormAll";
      this.Padding = new Padding(10, 10, 10, 40);
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "ThumbFormAll";
      this.Shown += new EventHandler(this.ThumbFormAll_Shown);
      this.panel1.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
