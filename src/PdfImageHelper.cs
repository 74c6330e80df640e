namespace PdfStandardDocument
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public static class PdfImageHelper
    {
        /// <summary>
        /// Fits the image into sizeX by sizeY, keeping its aspect ratio, and returns it as PNG.
        /// </summary>
        public static byte[] GetResizedImageByteArray(Image image, int sizeX, int sizeY)
        {
            double scale = Math.Min((double)sizeX / image.Width, (double)sizeY / image.Height);

            using (Bitmap bitmap = new Bitmap(image, (int)Math.Round(image.Width * scale), (int)Math.Round(image.Height * scale)))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
