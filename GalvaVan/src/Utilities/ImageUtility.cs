using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Small image helpers: button images from a URI and gray scale bitmaps.
    /// </summary>
    public static class ImageUtility
    {
        /// <summary>
        /// Loads the image at an absolute URI (a file or a pack URI).
        /// </summary>
        public static ImageSource CreateBitmapImage(string uri)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(uri);
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Replaces the bitmap with a gray scale copy of the same size (luminance weights of
        /// ITU-R BT.601); the old bitmap is disposed.
        /// </summary>
        public static void GrayScale(ref Bitmap bmp)
        {
            ColorMatrix matrix = new ColorMatrix(new float[][]
            {
                new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 },
            });
            Bitmap gray = new Bitmap(bmp.Width, bmp.Height);
            using (ImageAttributes attributes = new ImageAttributes())
            using (Graphics graphics = Graphics.FromImage(gray))
            {
                attributes.SetColorMatrix(matrix);
                graphics.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height),
                                   0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attributes);
            }
            bmp.Dispose();
            bmp = gray;
        }
    }
}
