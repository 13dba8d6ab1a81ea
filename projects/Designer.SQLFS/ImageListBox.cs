using System;
using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    /// <summary>
    /// A picture of the SQL file system with its thumbnail, one item of an ImageListBox.
    /// </summary>
    public class ImageListBoxItem
    {
        public ImageListBoxItem(SQLFile thumbnailFile, SQLFile pictureFile)
        {
            ThumbnailFile = thumbnailFile;
            PictureFile = pictureFile;
        }

        public SQLFile ThumbnailFile { get; private set; }
        public SQLFile PictureFile { get; private set; }
    }

    /// <summary>
    /// A list of pictures: each item shows the thumbnail and, beside it, the picture's size (or the
    /// texts for a missing file). A click on an item's thumbnail or on the rest of the item raises
    /// MouseImageClick with that file (image type 0 thumbnail, 1 picture).
    /// </summary>
    public class ImageListBox : ListBox
    {
        public delegate void OnMouseImageClick(object sender, SQLFile sqlFile, short imgType);

        public event OnMouseImageClick MouseImageClick;

        public string StrImageNoItem { get; set; }
        public string StrThumbnailNoItem { get; set; }
        public string StrSizeFormat { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            ImageListBoxItem item = (ImageListBoxItem)Items[e.Index];
            Rectangle thumbnail = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
            Point text = new Point(thumbnail.Right + 8, e.Bounds.Y + 4);
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                if (item.ThumbnailFile.Thumbnail != null)
                    using (Image image = item.ThumbnailFile.GetThumbnailAsImage())
                        e.Graphics.DrawImage(image, thumbnail.X, thumbnail.Y, Math.Min(image.Width, thumbnail.Width), Math.Min(image.Height, thumbnail.Height));
                else
                    e.Graphics.DrawString(StrThumbnailNoItem, Font, brush, thumbnail);
                if (item.PictureFile.DataAssigned)
                    e.Graphics.DrawString(item.PictureFile.OriginalFileName + item.PictureFile.OriginalExtension + Environment.NewLine
                        + string.Format(StrSizeFormat, item.PictureFile.DataWidth, item.PictureFile.DataHeight, item.PictureFile.Size / 1024), Font, brush, text);
                else
                    e.Graphics.DrawString(StrImageNoItem, Font, brush, text);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            if (index < 0 || MouseImageClick == null)
                return;
            ImageListBoxItem item = (ImageListBoxItem)Items[index];
            bool onThumbnail = e.X < GetItemRectangle(index).X + ItemHeight;
            MouseImageClick(this, onThumbnail ? item.ThumbnailFile : item.PictureFile, (short)(onThumbnail ? 0 : 1));
        }
    }
}
