namespace EcrionReporter
{
    using System.Drawing;

    /// <summary>
    /// How the polar light distribution picture of an article is drawn.
    /// </summary>
    public class PolarLdcSettings
    {
        /// <summary>
        /// The width and height of the picture in pixels.
        /// </summary>
        public int Size { get; set; }

        public Color ColorC0C180 { get; set; }

        public Color ColorC90C270 { get; set; }
    }
}
