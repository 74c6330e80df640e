/*
 * Draws the polar light distribution picture at 200 by 200 pixels, with the C0–C180 curve red and
 * the C90–C270 curve blue.
 */
namespace PdfStandardDocument
{
    using System.Drawing;
    using EcrionReporter;

    public partial class StandardPdf
    {
        private void InitPolarSettings()
        {
            _polarLdcSettings = new PolarLdcSettings { Size = 200, ColorC0C180 = Color.Red, ColorC90C270 = Color.Blue };
        }
    }
}
