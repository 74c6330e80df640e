namespace Dial.Dialux.LuminaireData.LuminaireDataTools
{
    using Dial.Data.OleDatabases;

    /// <summary>
    /// The database and the language that the current data sheet is made from.
    /// </summary>
    public static class DatabaseInfos
    {
        public static DBA Dba { get; set; }

        public static int LangId { get; set; }
    }
}
