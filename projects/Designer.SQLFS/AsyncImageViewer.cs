using System.Drawing;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.SQLFS;

namespace Quaretix.ValleTra.Designer.ImageViewer
{
    /// <summary>
    /// A window that shows a picture of the SQL file system (its thumbnail when it has no data)
    /// beside the window that opened it.
    /// </summary>
    public class AsyncImageViewer : Form
    {
        private PictureBox pictureBox = new PictureBox();

        public AsyncImageViewer()
        {
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pictureBox);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }

        public void ShowImage(SQLFile file, DesignerInfrastructure infrastructure)
        {
            Image image = file.Data != null ? file.OriginalImage : file.Thumbnail != null ? file.GetThumbnailAsImage() : null;
            if (image == null)
                return;
            Text = file.OriginalFileName + file.OriginalExtension;
            pictureBox.Image = image;
            ClientSize = new Size(System.Math.Min(image.Width, 800), System.Math.Min(image.Height, 600));
            Show();
        }
    }
}
