/*
 * Handles the user-interface events of the product detail control: it rebuilds the image list from
 * the product's stored files, forwards resize buttons and group-panel double-clicks to the Resize*
 * methods, keeps the panel widths and toolbar combo widths in step with their containers, and
 * owner-draws the category list. ShowImagesInListBox and picEditPictures_Click read the shared
 * product field. ShowImagesInListBox also reloads the shared sqlFileSystem before it looks up
 * files by ID. Every handler except the two edit-icon hover handlers wraps its work in try/catch
 * and passes any exception to ProtocolSender, so a failure is logged and not thrown back into the
 * event loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules.Properties;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.Designer.Modules
{
	public partial class ProductFullDetail : UserControl
	{
		#region GUI functions

      /// <summary>
      /// Builds at most one list item, which pairs the product's thumbnail file with its picture
      /// file, and shows the picture panel. When the product has neither ID, it only hides the
      /// panel and leaves the list as it is.
      /// </summary>
      private void ShowImagesInListBox()
      {
         if (product.IDThumbnail != string.Empty || product.IDPicture != string.Empty)
         {
            // The file store is cleared and then filled with the files at the Product level for
            // this product's ID, so the GetFileByID lookups below search that set.
            sqlFileSystem.Clear();
            sqlFileSystem.LoadFilesFromLevel(SQLLevels.Product, product.IDProduct);
            // EndUpdate sits in the finally block, so the list box resumes repainting even if
            // loading or lookup throws.
            imageListBox.BeginUpdate();
            try
            {
               imageListBox.Items.Clear();
               if (product.IDThumbnail != string.Empty || product.IDPicture != string.Empty)
               {
                  SQLFile thumbnailSqlFile = null;
                  SQLFile pictureSqlFile = null;

                  if (product.IDThumbnail != string.Empty)
                  {
                     thumbnailSqlFile = sqlFileSystem.GetFileByID(product.IDThumbnail);
                  }

                  if (product.IDPicture != string.Empty)
                  {
                     pictureSqlFile = sqlFileSystem.GetFileByID(product.IDPicture);
                  }

                  // A file that cannot be found, or whose ID is empty, is replaced by a new
                  // SQLFile marked DataAssigned = false, so the list item always gets two non-null
                  // files. Example: the thumbnail ID is set and the picture ID is empty, so the
                  // item holds the real thumbnail and an empty picture.
                  if (thumbnailSqlFile == null)
                  {
                     thumbnailSqlFile = new SQLFile();
                     thumbnailSqlFile.DataAssigned = false;
                  }

                  if (pictureSqlFile == null)
                  {
                     pictureSqlFile = new SQLFile();
                     pictureSqlFile.DataAssigned = false;
                  }

                  var sqlItem = new ImageListBoxItem(thumbnailSqlFile, pictureSqlFile);
                  imageListBox.Items.Add(sqlItem);

                  pnlPicture.Visible = true;
               }
            }
            finally
            {
               imageListBox.EndUpdate();
            }
         }
         else
         {
            pnlPicture.Visible = false;
         }
      }

      #region Resize buttons handling

      /// <summary>
      /// Each resize button calls one Resize* method. Any exception is logged and not rethrown.
      /// </summary>
      private void btnResizePicture_Click(object sender, EventArgs e)
      {
         try
         {
            ResizePicture();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void btnResizeDescriptions_Click(object sender, EventArgs e)
      {
         try
         {
            ResizeDescriptions();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void btnResizePrices_Click(object sender, EventArgs e)
      {
         try
         {
            ResizePrices();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void btnResizeProperties_Click(object sender, EventArgs e)
      {
         try
         {
            ResizeProperties();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void btnResizeFirstLine_Click(object sender, EventArgs e)
      {
         try
         {
            ResizeFirstLine();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      #endregion

      #region Double click handling

      /// <summary>
      /// Double-clicking a group panel resizes its area. Pictures uses ResizePicture, both
      /// description groups use ResizeDescriptions, constraints and prices use ResizePrices,
      /// postage and properties use ResizeProperties, and categories and parameters use
      /// ResizeFirstLine.
      /// </summary>
      private void gpPictures_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizePicture();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpEnhancedDescription_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeDescriptions();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpDescription_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeDescriptions();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpProductsConstraints_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizePrices();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpPostage_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeProperties();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpCategories_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeFirstLine();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpParameters_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeFirstLine();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpProperties_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizeProperties();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void gpPrices_DoubleClick(object sender, EventArgs e)
      {
         try
         {
            ResizePrices();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      #endregion

      private void pnlClientArea_Resize(object sender, EventArgs e)
      {
         try
         {
            // Each of the four containers gets half the client width, using integer division. An
            // 800 px client area gives 400 each, and 801 also gives 400.
            int newWidth = pnlClientArea.Width / 2;
            pnlParamsContainer.Width = newWidth;
            pnlPropertiesContainer.Width = newWidth;
            pnlPricesContainer.Width = newWidth;
            pnlDescription.Width = newWidth;
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void tsPriceLists_Resize(object sender, EventArgs e)
      {
         try
         {
            // The currency combo fills the toolbar width minus its label and a 10 px margin. For
            // example, a 300 px toolbar with a 60 px label gives a 230 px combo.
            cbCurrencies.Width = tsPriceLists.Width - lblCurrency.Width - 10;
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void cbCurrencies_SelectedIndexChanged(object sender, EventArgs e)
      {
         try
         {
            // Choosing another currency redraws the price display for that currency.
            ShowPrices();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void tsRelations_Resize(object sender, EventArgs e)
      {
         try
         {
            // Same width rule as the currency toolbar: the toolbar width minus the label width
            // minus 10 px.
            cbRelations.Width = tsRelations.Width - lblRelations.Width - 10;
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void cbRelations_SelectedIndexChanged(object sender, EventArgs e)
      {
         try
         {
            // Choosing another relation type redisplays the product relations for that type.
            ShowProductRelations();
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      /// <summary>
      /// Owner-draws each category row. lbCategories.Tag must hold a List&lt;bool&gt; with one flag
      /// per item, in the same order as Items. A true flag draws image 0 and normal text, and false
      /// draws image 1 and grey text.
      /// </summary>
      private void lbCategories_DrawItem(object sender, DrawItemEventArgs e)
      {
         try
         {
            e.DrawBackground();
            e.Graphics.DrawImage(ilImages.Images[
               (lbCategories.Tag as List<bool>)[e.Index] == true ? 0 : 1
            ], e.Bounds.X, e.Bounds.Y);
            using (SolidBrush solidBrush = new SolidBrush(
               (lbCategories.Tag as List<bool>)[e.Index] == true ? SystemColors.ControlText : SystemColors.GrayText
            ))
            using (StringFormat stringFormat = new StringFormat())
            {
               stringFormat.Alignment = StringAlignment.Near;
               stringFormat.LineAlignment = StringAlignment.Center;
               stringFormat.FormatFlags = StringFormatFlags.NoWrap;
               stringFormat.Trimming = StringTrimming.EllipsisCharacter;
               // The text starts 17 px to the right to leave room for the icon and 1 px lower.
               // NoWrap and EllipsisCharacter keep long names on one line, cut with "...".
               e.Graphics.DrawString(
                  lbCategories.Items[e.Index].ToString(), 
                  lbCategories.Font, 
                  solidBrush, 
                  new RectangleF(e.Bounds.X + 17, e.Bounds.Y + 1, e.Bounds.Width - 17, e.Bounds.Height), 
                  stringFormat
               );
            }
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void panel_MouseEnter(object sender, EventArgs e)
      {
         try
         {
            // A panel that has focus receives mouse-wheel input, so the pointer entering a panel
            // moves focus to it. Senders that are not panels are ignored.
            if (sender is Panel)
            {
               Panel panel = sender as Panel;
               panel.Focus();
            }
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void picEditPictures_Click(object sender, EventArgs e)
      {
         try
         {
            // Raises the edit request only when a product is loaded and a handler is attached to
            // EditProductProperty.
            if (product != null)
            {
               if (EditProductProperty != null) EditProductProperty(sender, e);
            }
         }
         catch (Exception exception)
         {
            ProtocolSender.Instance.LogException(exception, InstanceInfo.Infrastructure);
         }
      }

      private void PicEdit_MouseEnter(object sender, EventArgs e)
      {
         // Swaps the edit icon to its hover image while the pointer is over it. Unlike the other
         // handlers, it has no try/catch.
         if (sender is PictureBox)
         {
            PictureBox pictureBox = sender as PictureBox;
            pictureBox.Image = Resources.editovat_detail_10;
         }
      }

      private void PicEdit_MouseLeave(object sender, EventArgs e)
      {
         // Restores the normal edit icon when the pointer leaves.
         if (sender is PictureBox)
         {
            PictureBox pictureBox = sender as PictureBox;
            pictureBox.Image = Resources.editovat_detail_11;
         }
      }

      #endregion
   }
}
