using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer.ImageSelector
{
    /// <summary>
    /// Makes the small previews that the SQL file system keeps with a picture.
    /// </summary>
    public static class ImageProcessor
    {
        /// <summary>
        /// The longest side of a preview, in pixels.
        /// </summary>
        public const int ThumbnailSize = 100;

        /// <summary>
        /// Writes a JPEG preview of the picture file into the stream; gives the picture's width,
        /// height and file size. False when the file is no picture.
        /// </summary>
        public static bool CreateThumbnailFromFile(string fileName, MemoryStream thumbnail, DesignerInfrastructure infrastructure, out int width, out int height, out int size)
        {
            width = height = size = 0;
            Image image;
            try
            {
                image = Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName)));
            }
            catch (ArgumentException)
            {
                return false;
            }
            using (image)
            {
                width = image.Width;
                height = image.Height;
                size = (int)new FileInfo(fileName).Length;
                double scale = Math.Min(1, (double)ThumbnailSize / Math.Max(width, height));
                using (Bitmap preview = new Bitmap(Math.Max(1, (int)(width * scale)), Math.Max(1, (int)(height * scale))))
                {
                    using (Graphics graphics = Graphics.FromImage(preview))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, preview.Width, preview.Height);
                    }
                    preview.Save(thumbnail, ImageFormat.Jpeg);
                }
            }
            return true;
        }

        /// <summary>
        /// The same for a picture on the web: 0 done, 1 the address gives no picture, 2 it cannot
        /// be downloaded.
        /// </summary>
        public static int CreateThumbnailFromURL(string url, MemoryStream thumbnail, DesignerInfrastructure infrastructure, out int width, out int height, out int size)
        {
            width = height = size = 0;
            string file = Path.GetTempFileName();
            try
            {
                using (WebClient client = new WebClient())
                    client.DownloadFile(url, file);
                return CreateThumbnailFromFile(file, thumbnail, infrastructure, out width, out height, out size) ? 0 : 1;
            }
            catch (WebException)
            {
                return 2;
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Downloads the picture at the address; false when it cannot be had or is no picture.
        /// </summary>
        public static bool GetImageFromUrl(string url, DesignerInfrastructure infrastructure, out Image image)
        {
            image = null;
            try
            {
                using (WebClient client = new WebClient())
                    image = Image.FromStream(new MemoryStream(client.DownloadData(url)));
                return true;
            }
            catch (WebException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
