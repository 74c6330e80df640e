namespace PdfStandardDocument
{
    using EcrionReporter;

    public partial class StandardPdf
    {
        private void InitPolarSettings()
        {
            _polarLdcSettings = new PolarLdcSettings();
        }
    }
}
