namespace PdfStandardDocument.Properties
{
    using System.Resources;

    /// <summary>
    /// The style sheets of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager ?? (_resourceManager =
                    new ResourceManager("PdfStandardDocument.Properties.Resources", typeof(Resources).Assembly));
            }
        }

        internal static string StandardDatasheetStyle
        {
            get { return ResourceManager.GetString("StandardDatasheetStyle"); }
        }

        internal static string StandardLampDatasheetStyle
        {
            get { return ResourceManager.GetString("StandardLampDatasheetStyle"); }
        }
    }
}
