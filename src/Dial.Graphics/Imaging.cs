/*
 * Turns picture bytes into an Image read from a MemoryStream left open.
 */
namespace Dial.Graphics
{
    using System.Drawing;
    using System.IO;

    public static class Imaging
    {
        public static Image ByteToImage(byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
