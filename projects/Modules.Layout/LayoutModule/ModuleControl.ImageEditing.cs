/*
 * Shows and edits the image attached to whichever image identifier is selected in lbImages, as
 * part of the layout module's control. Selecting an entry runs ShowSelectedImage, which fills the
 * preview and labels and then calls UpdateImageSize to size the picture box and the width and
 * height boxes. Edits either change holder.ImageIdentifier.SelectedImage through PrepareForUpdate,
 * a setter and Save, or replace its stored file through sqlFileSystem (CreateFile or DeleteFile,
 * then ApplyChanges). Every helper reads the current lbImages selection, and int.MinValue marks a
 * width or height that is not set. Changing and removing an image clone the current schema first
 * when it cannot be edited, and changing the schema in cbSchemata reloads the image list.
 */
using System;
using System.Text;
using Quaretix.ValleTra.BusinessLayer;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules.Properties;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.Designer.ImageSelector;
using System.Drawing.Drawing2D;
using System.IO;
using Quaretix.ValleTra.LayoutModule;
using Image = System.Drawing.Image;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    public partial class ModuleControl
    {
        #region metody

        /// <summary>
        /// Decodes image bytes for the preview, falling back to Resources.none48 when decoding
        /// fails, because the empty catch returns whatever image is held at that point. A GIF is
        /// redrawn into a new 32bpp ARGB bitmap, so the caller receives one static frame: the frame
        /// GDI+ currently has active, which is the first one by default.
        /// </summary>
        private Image GetImage(MemoryStream ms)
        {
            Image image = Resources.none48;

            try
            {
                image = Image.FromStream(ms);

                if (image.RawFormat.Guid == ImageFormat.Gif.Guid)
                {
                    // Frame count is taken along the first frame dimension the GIF reports, and
                    // the redraw below only happens when that count is positive.
                    FrameDimension frameDimension = new FrameDimension(image.FrameDimensionsList[0]);
                    int frameCount = image.GetFrameCount(frameDimension);
                    if (frameCount > 0)
                    {
                        using (Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
                        {
                            using (Graphics graphics = Graphics.FromImage(bmp))
                            {
                                graphics.CompositingQuality = CompositingQuality.HighQuality;
                                graphics.SmoothingMode = SmoothingMode.HighQuality;
                                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                            }
                            // The clone outlives the using block, so the returned image stays
                            // valid after bmp is disposed.
                            image = bmp.Clone() as Image;
                        }
                    }
                }
            }
            catch { }

            return image;
        }

        /// <summary>
        /// Fills the preview panel for the selected holder and picks one of three cases. ImageType
        /// 0 with a thumbnail shows the full stored data. ImageType 1 shows the thumbnail, or the
        /// globe icon when there is none. Anything else, including a type 0 file with no thumbnail,
        /// shows the none icon and disables size editing.
        /// </summary>
        private void ShowSelectedImage()
        {
            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            if (holder == null)
            {
                // With no selection, both the splitter and the image panel are hidden and nothing
                // else is touched.
                spHorizontalSplitter.Visible = pnlImage.Visible = false;
            }
            else
            {
                spHorizontalSplitter.Visible = pnlImage.Visible = true;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    tpImageName.Text = " " + holder.ImageIdentifier.Description;

                    // These are the same conditions UpdateImageSize tests first, so each preview
                    // case gets the matching sizing case.
                    if ((holder.SqlFile != null) && (holder.SqlFile.ImageType == 0) && (holder.SqlFile.IsThumbnailAssigned()))
                    {
                        if (holder.SqlFile.IsDataAssigned())
                        {
                            using (MemoryStream ms = new MemoryStream(holder.SqlFile.Data))
                            {
                                using (Image streamImage = GetImage(ms))
                                {
                                    // The pixels are copied into a new Bitmap before both using
                                    // blocks close, because an Image created by Image.FromStream
                                    // needs its stream to stay open for as long as it is used.
                                    pbImage.Image = new Bitmap(streamImage);
                                }
                            }
                        }

                        btnRemoveImage.Enabled = lblImageWidth.Enabled = lblImageHeight.Enabled = tbImageWidth.Enabled = tbImageHeight.Enabled = btnSetDefaultSize.Enabled = true;

                        leImageName.Text = holder.SqlFile.OriginalFileName;
                        leImageType.Text = holder.SqlFile.FileDescription;
                        // The size text is shown only when both stored dimensions are positive.
                        // For example, 640 and 480 are passed to strSizeFormat together with the
                        // file size string, while a 0 or negative value leaves the label empty.
                        if ((holder.SqlFile.DataWidth > 0) && (holder.SqlFile.DataHeight > 0))
                            leImageSize.Text = String.Format(strSizeFormat, holder.SqlFile.DataWidth, holder.SqlFile.DataHeight, holder.SqlFile.GetFileSizeString());
                        else
                            leImageSize.Text = String.Empty;
                        leImagePath.Text = holder.SqlFile.OriginalPath;

                        leImagePath.Visible = leImageName.Visible = leImageSize.Visible = leImageType.Visible = true;
                    }
                    else if ((holder.SqlFile != null) && (holder.SqlFile.ImageType == 1))
                    {
                        if (holder.SqlFile.IsThumbnailAssigned())
                            pbImage.Image = holder.SqlFile.GetThumbnailAsImage();
                        else
                            pbImage.Image = Resources.globe48;

                        btnRemoveImage.Enabled = lblImageWidth.Enabled = lblImageHeight.Enabled = tbImageWidth.Enabled = tbImageHeight.Enabled = btnSetDefaultSize.Enabled = true;

                        leImageName.Text = holder.SqlFile.OriginalFileName;
                        leImageType.Text = holder.SqlFile.FileDescription;
                        if ((holder.SqlFile.DataWidth > 0) && (holder.SqlFile.DataHeight > 0))
                            leImageSize.Text = String.Format(strSizeFormat, holder.SqlFile.DataWidth, holder.SqlFile.DataHeight, holder.SqlFile.GetFileSizeString());
                        else
                            leImageSize.Text = String.Empty;

                        // A type 1 file has no local directory to show, so only the path label is
                        // hidden here.
                        leImagePath.Visible = false;
                        leImageName.Visible = leImageSize.Visible = leImageType.Visible = true;
                    }
                    else
                    {
                        pbImage.Image = Resources.none48;

                        // Disabling the width and height boxes also stops them taking focus, so
                        // their Enter and Leave handlers, which read holder.SqlFile, do not run
                        // for this case.
                        btnRemoveImage.Enabled = lblImageWidth.Enabled = lblImageHeight.Enabled = tbImageWidth.Enabled = tbImageHeight.Enabled = btnSetDefaultSize.Enabled = false;

                        leImageName.Text = InstanceInfo.Infrastructure.LanguageManager.GetString(1423);

                        leImageName.Visible = true;
                        leImagePath.Visible = leImageSize.Visible = leImageType.Visible = false;
                    }
                    // Runs for all three cases because it also resets the picture box size and the
                    // warning panel left over from the previous selection.
                    UpdateImageSize();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }


        /// <summary>
        /// Sizes the picture box and fills the width and height boxes for the selected holder. The
        /// holder is used without a null check, so a selection must exist; ShowSelectedImage calls
        /// this only in its non-null branch. Values come from GetSelectedImageWidth and
        /// GetSelectedImageHeight and are formatted with localized string 1424.
        /// </summary>
        private void UpdateImageSize()
        {
            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            // For a type 0 image the picture box takes the chosen display size, so the preview
            // shows the image at the size it will have.
            if ((holder.SqlFile != null) && (holder.SqlFile.IsThumbnailAssigned()) && (holder.SqlFile.ImageType == 0))
            {
                int width = GetSelectedImageWidth();
                tbImageWidth.Text = string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(1424), width);
                pbImage.Width = width;

                int height = GetSelectedImageHeight();
                tbImageHeight.Text = string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(1424), height);
                pbImage.Height = height;

                pnlImageWarning.Visible = false;
            }
            else if ((holder.SqlFile != null) && (holder.SqlFile.ImageType == 1))
            {
                int width = GetSelectedImageWidth();
                // int.MinValue means no width is known, so the box is left empty instead of
                // showing that number.
                if (width != int.MinValue)
                    tbImageWidth.Text = string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(1424), width);
                else
                    tbImageWidth.Text = string.Empty;

                int height = GetSelectedImageHeight();
                if (height != int.MinValue)
                    tbImageHeight.Text = string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(1424), height);
                else
                    tbImageHeight.Text = string.Empty;


                // With no thumbnail the box fits the globe icon. With a thumbnail it uses the
                // fixed THUMBNAIL_WIDTH and THUMBNAIL_HEIGHT, and pnlImageWarning is shown because
                // the preview is only a thumbnail.
                if (!holder.SqlFile.IsThumbnailAssigned())
                {    
                    pbImage.Width = Resources.globe48.Width;
                    pbImage.Height = Resources.globe48.Height;

                    pnlImageWarning.Visible = false;
                }
                else
                {
                    pbImage.Width = THUMBNAIL_WIDTH;
                    pbImage.Height = THUMBNAIL_HEIGHT;

                    pnlImageWarning.Visible = true;
                }
            }
            else
            {
                // Without a file the box fits the none icon and both size fields are cleared.
                pbImage.Width = Resources.none48.Width;
                pbImage.Height = Resources.none48.Height;

                tbImageWidth.Text = string.Empty;
                tbImageHeight.Text = string.Empty;

                pnlImageWarning.Visible = false;
            }
        }
        #endregion

        #region udalosti

        private void lbImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedImage();
        }

        private void spImageSplitter_Paint(object sender, PaintEventArgs e)
        {
            // Fills with a vertical (90 degree) gradient from ControlLight to Window, sized to
            // pnlImageContainer's client area.
            using (LinearGradientBrush brush = new LinearGradientBrush(pnlImageContainer.ClientRectangle, SystemColors.ControlLight, SystemColors.Window, 90f))
            {
                e.Graphics.FillRectangle(brush, pnlImageContainer.ClientRectangle);
            }
        }

        private void pnlImageContainer_Paint(object sender, PaintEventArgs e)
        {
            // The same vertical gradient, but starting from a lighter shade of ControlLight.
            using (LinearGradientBrush brush = new LinearGradientBrush(pnlImageContainer.ClientRectangle, ControlPaint.LightLight(SystemColors.ControlLight), SystemColors.Window, 90f))
            {
                e.Graphics.FillRectangle(brush, pnlImageContainer.ClientRectangle);
            }
        }
        public bool IsImageUsedInOtherCondition(int imageID)
        {
            return false;
        }
        /// <summary>
        /// Replaces the selected identifier's image with one picked in the image selector, which
        /// can be a local file, a web URL or an existing library image. A schema that cannot be
        /// edited is cloned first, unless the identifier's Priority is 1.
        /// </summary>
        private void btnChangeImage_Click(object sender, EventArgs e)
        {
            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            bool cloned = false;

            if (!CanEditActualSchema() && !(holder.ImageIdentifier.Priority == 1))
            {
                DoCloneActualSchema();
                cloned = true;
            }

            // This checks again after cloning, so if the clone still leaves the schema uneditable,
            // nothing is changed and only the list is repainted.
            if (CanEditActualSchema() || holder.ImageIdentifier.Priority == 1)
            {
                if (cloned)
                {
                    // After cloning, the identifier is looked up again and reselected, so the
                    // holder that is edited is the one now shown in the list. If it is not found
                    // (-1), the old holder is kept.
                    int indexIn = FindImageIdentifier(holder.ImageIdentifier);
                    if (indexIn > -1)
                    {
                        lbImages.SelectedIndex = indexIn;
                        holder = lbImages.SelectedItem as ImageListBoxImageHolder;
                    }
                }

                string fileNameOut = null;
                bool isFromWeb;
                ImageSelectorReturnType returnType;
                // The selector fills fileNameOut, isFromWeb and returnType. A false return means
                // the user picked nothing, and the handler falls through to the repaint.
                if (ImageSelector.ImageSelector.SelectImage(InstanceInfo.Infrastructure, out fileNameOut, out isFromWeb, out returnType, true))
                {
                    if (returnType == ImageSelectorReturnType.FromLocalDisk)
                    {
                        // A new file record is created at the BaseStyle level; nothing is stored
                        // until sqlFileSystem.ApplyChanges further down.
                        SQLFile sqlFile = sqlFileSystem.CreateFile(SQLLevels.BaseStyle, 0);

                        
                        using (MemoryStream ms = new MemoryStream())
                        {
                            int width, height, size;
                            // If no thumbnail can be made, the file is still stored without one,
                            // and ShowSelectedImage then treats it as the no-image case.
                            bool imageCreated = ImageProcessor.CreateThumbnailFromFile(fileNameOut, ms, InstanceInfo.Infrastructure, out width, out height, out size);
                            if (imageCreated)
                            {
                                sqlFile.AssignThumbnailFromStream(ms);
                            }

                            // For example, a path ending in a folder and logo.png gives the name
                            // logo, the extension .png and that folder as the path;
                            // SelectedImage.Path later becomes logo.png.
                            sqlFile.OriginalFileName = System.IO.Path.GetFileNameWithoutExtension(fileNameOut);
                            sqlFile.OriginalExtension = System.IO.Path.GetExtension(fileNameOut);
                            sqlFile.OriginalPath = System.IO.Path.GetDirectoryName(fileNameOut);
                            sqlFileSystem.SetFileDescription(sqlFile, sqlFile.OriginalExtension);
                            sqlFile.DataAssigned = true;
                            sqlFile.AssignDataFromFile(fileNameOut);
                            sqlFile.DataWidth = width;
                            sqlFile.DataHeight = height;
                            sqlFile.ImageType = 0; //IMAGE
                        }

                        //Delete image identifier and image from DataBase
                        CheckAndDeleteSelectedImage(holder);

                        //Create new image
                        holder.ImageIdentifier.CreateImage();
                        // The new image record is linked to the stored file through the file's ID
                        // in string form; GetSqlFileByImageID later resolves it through this Guid.
                        holder.ImageIdentifier.SelectedImage.Guid = sqlFile.ID.ToString();
                        holder.ImageIdentifier.SelectedImage.Path = sqlFile.OriginalFileName + sqlFile.OriginalExtension;
                        if (holder.ImageIdentifier.SelectedImage.Schema == null)
                            holder.ImageIdentifier.SelectedImage.Schema = cbSchemata.SelectedItem as Schema;
                        holder.ImageIdentifier.SelectedImage.Save();

                        holder.SqlFile = sqlFile;
                        // Applies the new file together with any deletion queued by
                        // CheckAndDeleteSelectedImage, before the preview reloads it.
                        sqlFileSystem.ApplyChanges();
                        ShowSelectedImage();
                    }
                    else if (returnType == ImageSelectorReturnType.EndFromWeb)
                    {
                        // A web image is stored as a .url entry with ImageType 1, and its address
                        // is kept in OriginalFileName rather than as file data.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            bool insertStupidURL = false;
                            if (isFromWeb)
                            {
                                int width, height, size;
                                int result = ImageProcessor.CreateThumbnailFromURL(fileNameOut, ms, InstanceInfo.Infrastructure, out width, out height, out size);
                                // CreateThumbnailFromURL results handled here are: 0, the
                                // thumbnail was built and is stored with the size and dimensions;
                                // 1, the user is asked whether to store the bare URL; 2, an error
                                // dialog is shown and nothing is stored. Any other value stores
                                // nothing.
                                if (result == 0)
                                {
                                    SQLFile sqlFile = sqlFileSystem.CreateFile(SQLLevels.BaseStyle, 0);
                                    sqlFile.OriginalFileName = fileNameOut;
                                    sqlFile.OriginalExtension = ".url";
                                    sqlFile.DataAssigned = true;
                                    sqlFile.DataWidth = width;
                                    sqlFile.DataHeight = height;
                                    sqlFile.Size = size;
                                    sqlFileSystem.SetFileDescription(sqlFile, sqlFile.OriginalExtension);
                                    sqlFile.ImageType = 1;
                                    sqlFile.AssignThumbnailFromStream(ms);

                                    //Delete image identifier and image from DataBase
                                    CheckAndDeleteSelectedImage(holder);

                                    //Create new image
                                    holder.ImageIdentifier.CreateImage();
                                    holder.ImageIdentifier.SelectedImage.Guid = sqlFile.ID.ToString();
                                    holder.ImageIdentifier.SelectedImage.Path = sqlFile.OriginalFileName.ToString();
                                    if (holder.ImageIdentifier.SelectedImage.Schema == null)
                                        holder.ImageIdentifier.SelectedImage.Schema = cbSchemata.SelectedItem as Schema;
                                    holder.ImageIdentifier.SelectedImage.Save();

                                    holder.SqlFile = sqlFile;
                                    sqlFileSystem.ApplyChanges();
                                    ShowSelectedImage();
                                }
                                else if (result == 1)
                                {
                                    if (StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(553), 
                                                                string.Format(InstanceInfo.Infrastructure.LanguageManager.GetString(552), fileNameOut), 
                                                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                        insertStupidURL = true;
                                }
                                else if (result == 2)
                                {
                                    // After this error nothing is stored, because insertStupidURL
                                    // stays false.
                                    StandardHTMLDialog.Show(InstanceInfo.Infrastructure.LanguageManager.GetString(553), 
                                                            InstanceInfo.Infrastructure.LanguageManager.GetString(554),
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            
                                }
                            }
                            else
                            {
                                // When the selector reports that the entry is not from the web,
                                // the URL is stored directly without fetching a thumbnail.
                                insertStupidURL = true;
                            }
                            if (insertStupidURL)
                            {
                                // The bare URL entry has no thumbnail, size or dimensions, so
                                // UpdateImageSize later shows the globe icon for it.
                                SQLFile sqlFile = sqlFileSystem.CreateFile(SQLLevels.BaseStyle, 0);
                                sqlFile.OriginalFileName = fileNameOut;
                                sqlFile.OriginalExtension = ".url";
                                sqlFile.DataAssigned = true;
                                sqlFileSystem.SetFileDescription(sqlFile, sqlFile.OriginalExtension);
                                sqlFile.ImageType = 1;

                                //Delete image identifier and image from DataBase
                                CheckAndDeleteSelectedImage(holder);

                                //Create new image
                                holder.ImageIdentifier.CreateImage();
                                holder.ImageIdentifier.SelectedImage.Guid = sqlFile.ID.ToString();
                                holder.ImageIdentifier.SelectedImage.Path = sqlFile.OriginalFileName.ToString();
                                if (holder.ImageIdentifier.SelectedImage.Schema == null)
                                    holder.ImageIdentifier.SelectedImage.Schema = cbSchemata.SelectedItem as Schema;
                                holder.ImageIdentifier.SelectedImage.Save();

                                holder.SqlFile = sqlFile;
                                sqlFileSystem.ApplyChanges();
                                ShowSelectedImage();
                            }
                        }
                    }
                    else
                    {
                     
                        // Any other return type carries the ID of an existing library image as
                        // text in fileNameOut. int.Parse throws if that text is not a number.
                        int imageID = int.Parse(fileNameOut);
                        // int.MinValue means no image was chosen. Returning here also skips
                        // enabling btnSave and the final list repaint.
                        if (imageID == int.MinValue)
                            return;
                        
                        Quaretix.ValleTra.LayoutModule.Image image = layoutModule.GetImage(imageID);

                        //Assign new image
                        holder.ImageIdentifier.UpdateImage(image);
                        if (holder.ImageIdentifier.SelectedImage.Schema == null)
                            holder.ImageIdentifier.SelectedImage.Schema = cbSchemata.SelectedItem as Schema;
                        holder.ImageIdentifier.SelectedImage.Save();

                        holder.SqlFile = GetSqlFileByImageID(image.Guid);
                        sqlFileSystem.ApplyChanges();
                        ShowSelectedImage();
                    }
                    // Set whenever the selector returned true, in each of the three branches.
                    btnSave.Enabled = true;
                }
            }
            lbImages.Invalidate();
        }
        /// <summary>
        /// Decides what happens to the identifier's current image before it is replaced. A
        /// non-built-in image is deleted, file and record together, only when
        /// IsImageUsedByOtherIdentifier finds no other identifier using it in the selected schema
        /// and active language; a shared image is left alone. Callers follow with
        /// sqlFileSystem.ApplyChanges.
        /// </summary>
        public void CheckAndDeleteSelectedImage(ImageListBoxImageHolder holder)
        {
            if ((holder.ImageIdentifier.SelectedImage != null) && (!holder.ImageIdentifier.SelectedImage.ISObject.BuiltIn))
            {
                if (!layoutModule.IsImageUsedByOtherIdentifier(holder.ImageIdentifier.SelectedImage, holder.ImageIdentifier, cbSchemata.SelectedItem as Schema, InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage))
                {
                    sqlFileSystem.DeleteFile(holder.ImageIdentifier.SelectedImage.Guid);
                    holder.ImageIdentifier.SelectedImage.PrepareForUpdate();
                    holder.ImageIdentifier.SelectedImage.SignedAsDeleted(false);
                    holder.ImageIdentifier.SelectedImage.Save();
                }
            }
            else
            {
                // With no image, or a built-in one, only the identifier's link is dropped and the
                // holder loses its file, so built-in images are never deleted here.
                holder.ImageIdentifier.DeleteImage();
                holder.SqlFile = null;
            }
        }

        /// <summary>
        /// Returns the display width: the stored SelectedImage.Width, or holder.SqlFile.DataWidth
        /// when there is no image or the width is int.MinValue. For example, an unset width with
        /// DataWidth 640 gives 640, and a stored width of 300 gives 300. When it falls back,
        /// holder.SqlFile must be set.
        /// </summary>
        private int GetSelectedImageWidth()
        {
            int width = int.MinValue;
            
            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            if ((holder.ImageIdentifier.SelectedImage == null) || (holder.ImageIdentifier.SelectedImage.Width == int.MinValue))
                width = holder.SqlFile.DataWidth;
            else
                width = holder.ImageIdentifier.SelectedImage.Width;

            return width;
        }

        /// <summary>
        /// Same as GetSelectedImageWidth, using SelectedImage.Height with DataHeight as the
        /// fallback.
        /// </summary>
        private int GetSelectedImageHeight()
        {
            int height = int.MinValue;

            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            if ((holder.ImageIdentifier.SelectedImage == null) || (holder.ImageIdentifier.SelectedImage.Height == int.MinValue))
                height = holder.SqlFile.DataHeight;
            else
                height = holder.ImageIdentifier.SelectedImage.Height;

            return height;
        }

        
        /// <summary>
        /// Keeps only the ASCII digits 0 to 9. For example, 120 px gives 120, -20 gives 20 and 1.5
        /// gives 15. An empty or digit-free string gives an empty result, which the Leave handlers
        /// then fail to parse and ignore.
        /// </summary>
        private string GetNumberFromText(string text)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i <= text.Length - 1; i++)
            {
                if (text[i] >= '0' && text[i] <= '9')
                    sb.Append(text[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// On entry the box shows the raw number without the 1424 format, so the user edits a plain
        /// value. int.MinValue shows as an empty box.
        /// </summary>
        private void tbImageWidth_Enter(object sender, EventArgs e)
        {
            int width = GetSelectedImageWidth();
            if (width == int.MinValue)
                tbImageWidth.Text = string.Empty;
            else
                tbImageWidth.Text = width.ToString();
        }

        /// <summary>
        /// Saves the typed width on the selected image when the digits parse. Text that does not
        /// parse, including overflow such as 99999999999, changes nothing. UpdateImageSize runs in
        /// every case and rewrites the box in display format.
        /// </summary>
        private void tbImageWidth_Leave(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string text = GetNumberFromText(tbImageWidth.Text);

                int width;
                if (int.TryParse(text, out width))
                {
                    ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
                    // With no SelectedImage there is nothing to store the value on, so the typed
                    // width is dropped.
                    if (holder.ImageIdentifier.SelectedImage != null)
                    {
                        holder.ImageIdentifier.SelectedImage.PrepareForUpdate();
                        holder.ImageIdentifier.SelectedImage.Width = width;
                        holder.ImageIdentifier.SelectedImage.Save();
                    }
                }
                UpdateImageSize();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same as tbImageWidth_Enter, for the height.
        /// </summary>
        private void tbImageHeight_Enter(object sender, EventArgs e)
        {
            int height = GetSelectedImageHeight();
            if (height == int.MinValue)
                tbImageHeight.Text = string.Empty;
            else
                tbImageHeight.Text = height.ToString();
        }

        /// <summary>
        /// Same flow as tbImageWidth_Leave, writing SelectedImage.Height.
        /// </summary>
        private void tbImageHeight_Leave(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string text = GetNumberFromText(tbImageHeight.Text);

                int height;
                if (int.TryParse(text, out height))
                {
                    ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
                    if (holder.ImageIdentifier.SelectedImage != null)
                    {
                        holder.ImageIdentifier.SelectedImage.PrepareForUpdate();
                        holder.ImageIdentifier.SelectedImage.Height = height;
                        holder.ImageIdentifier.SelectedImage.Save();
                    }
                }
                UpdateImageSize();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Resets both stored dimensions to the int.MinValue sentinel, so GetSelectedImageWidth and
        /// GetSelectedImageHeight fall back to the file's own DataWidth and DataHeight.
        /// </summary>
        private void btnSetDefaultSize_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
                if (holder.ImageIdentifier.SelectedImage != null)
                {
                    holder.ImageIdentifier.SelectedImage.PrepareForUpdate();
                    holder.ImageIdentifier.SelectedImage.Width = int.MinValue;
                    holder.ImageIdentifier.SelectedImage.Height = int.MinValue;
                    holder.ImageIdentifier.SelectedImage.Save();
                }
                UpdateImageSize();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Detaches the selected identifier's image and, when no other identifier uses it and it is
        /// not built in, deletes its file and record inside a database transaction. The schema is
        /// cloned first under the same rule as btnChangeImage_Click.
        /// </summary>
        private void btnRemoveImage_Click(object sender, EventArgs e)
        {
            ImageListBoxImageHolder holder = lbImages.SelectedItem as ImageListBoxImageHolder;
            bool cloned = false;

            if (!CanEditActualSchema() && !(holder.ImageIdentifier.Priority == 1))
            {
                DoCloneActualSchema();
                cloned = true;
            }

            if (CanEditActualSchema() || holder.ImageIdentifier.Priority == 1)
            {
                if (cloned)
                {
                    int indexIn = FindImageIdentifier(holder.ImageIdentifier);
                    if (indexIn > -1)
                        lbImages.SelectedIndex = indexIn;
                    // Unlike in btnChangeImage_Click, the holder is read again from the list even
                    // when the identifier is not found after cloning.
                    holder = lbImages.SelectedItem as ImageListBoxImageHolder;
                }
                if (holder.ImageIdentifier.SelectedImage != null)
                    holder.ImageIdentifier.SelectedImage.PrepareForUpdate();
                // The image is kept in a local variable because DeleteImage clears it from the
                // identifier, and it is still needed for the usage check and deletion below.
                Quaretix.ValleTra.LayoutModule.Image image = holder.ImageIdentifier.SelectedImage;
                holder.ImageIdentifier.DeleteImage();
                holder.SqlFile = null;
                // Applies the detached state before the deletion step, which runs its own
                // ApplyChanges inside the transaction.
                sqlFileSystem.ApplyChanges();

                // Built-in images, and images still used by another identifier in this schema and
                // language, are only detached, never deleted.
                if ((image != null) && (!image.ISObject.BuiltIn))
                {
                    if (!layoutModule.IsImageUsedByOtherIdentifier(image, holder.ImageIdentifier, cbSchemata.SelectedItem as Schema, InstanceInfo.Infrastructure.BusinessCore.ActiveLanguage))
                    {
                        image.PrepareForUpdate();
                        //S touto metodou se pusti i transakce, ale
                        //transakce na obrazek je potreba, pokud je neco spatne, rollback na obrazek nemusi fungovat
                        InstanceInfo.Infrastructure.DbEngine.BeginTransaction();
                        try
                        {
                            sqlFileSystem.DeleteFile(image.Guid);
                            image.SignedAsDeleted(false);
                            image.Save();
                            sqlFileSystem.ApplyChanges();
                            InstanceInfo.Infrastructure.DbEngine.CommitTransaction();
                        }
                        catch
                        {
                            InstanceInfo.Infrastructure.DbEngine.RollbackTransaction();
                            // The exception is rethrown after rollback, so the caller sees the
                            // failure and the button handler does not reach btnSave or the
                            // refresh.
                            throw;
                        }
                    }
                }
                btnSave.Enabled = true;
            }
            // Runs even when the schema stayed uneditable, so the panel always reflects the
            // current selection.
            ShowSelectedImage();
            lbImages.Invalidate();
        }

        private void pnlImageWarning_Paint(object sender, PaintEventArgs e)
        {
            // A horizontal (0 degree) gradient from a pale red to the window color, drawn behind
            // the warning shown for thumbnail-only web images.
            using (LinearGradientBrush brush = new LinearGradientBrush(pnlImageWarning.ClientRectangle, Color.FromArgb(255, 220, 220), SystemColors.Window, 0f))
            {
                e.Graphics.FillRectangle(brush, pnlImageWarning.ClientRectangle);
            }
        }
        #endregion

        #region instalak2.3
        
        
        /// <summary>
        /// Passes the selected schema's SelectedLayout to SetImage, and does nothing when no schema
        /// is selected.
        /// </summary>
        private void ShowSelectedLayout()
        {
            Schema selectedSchema = cbSchemata.SelectedItem as Schema;
            if (selectedSchema != null)
            {
                SetImage(selectedSchema.SelectedLayout);
            }
        }

        #endregion

        /// <summary>
        /// Reacts to a schema change: it enables the CSS import and export buttons, assigns the
        /// schema to the selected skin, refreshes the layout or its CSS, and reloads the image list
        /// for the new schema.
        /// </summary>
        private void cbSchemata_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnImportCss.Enabled = btnExportCss.Enabled = cbSchemata.SelectedIndex >= 0;            
            // The skin is reassigned only when a skin is selected and disableEvents is false, and
            // in that case the change counts as unsaved.
            if ((lbSkins.SelectedItem != null) && (!disableEvents))
            {
                (lbSkins.SelectedItem as Skin).Schema = cbSchemata.SelectedItem as Schema;
                btnSave.Enabled = true;
            }
            (cbSchemata.SelectedItem as Schema).PrepareForUpdate();
            // With no layout stored in btnPosLayout.Tag, the schema's layout is shown. Otherwise a
            // stored layout that differs from the schema's SelectedLayout is marked as unsaved,
            // and the layout CSS is reloaded.
            if (btnPosLayout.Tag == null)
                ShowSelectedLayout();
            else
            {
                if ((Layout)btnPosLayout.Tag != (cbSchemata.SelectedItem as Schema).SelectedLayout)
                {
                    btnSave.Enabled = true;
                }
                LoadLayoutCssFromDatabase();
            }
            // Runs last so the image list is rebuilt against the newly selected schema.
            LoadImages();

        }
    }
}
