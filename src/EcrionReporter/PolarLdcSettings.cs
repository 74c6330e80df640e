namespace EcrionReporter
{
    /// <summary>
    /// How the polar light distribution picture of an article is drawn.
    /// </summary>
    public class PolarLdcSettings
    {
    }
}
