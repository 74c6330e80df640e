namespace PdfStandardDocument.Structure
{
    /// <summary>
    /// What to take when the database has no manufacturer row for the sheet's language.
    /// </summary>
    public enum ManuInfoFallback
    {
        /// <summary>The row of the neutral language, 0.</summary>
        NeutralLanguage,

        /// <summary>None: the sheet goes without the manufacturer.</summary>
        None
    }
}
