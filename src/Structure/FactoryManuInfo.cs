/*
 * Builds the manufacturer header of a sheet from the database. It first asks for the row of the
 * requested language and, only if the caller allows it, asks again for language 0. The first row
 * found supplies name, address, mail, url and logo, and the first value of DatabaseVersion fills
 * DbVersion. The result is null when neither query finds a row.
 */
namespace PdfStandardDocument.Structure
{
    using System;
    using System.Data;
    using System.Linq;
    using Dial.Data.OleDatabases;

    public class FactoryManuInfo
    {
        private const string ManufacturerQuery = "SELECT Name, Adress, Mail, Url, Logo FROM ManufacturerInfo WHERE LangID = @p0";

        /// <summary>
        /// Reads the manufacturer row for langId and the database version; null when there is no
        /// row and the fallback gives none.
        /// </summary>
        public ManuInfo CreateManuInfo(DBA dba, int langId, ManuInfoFallback manuInfoFallback)
        {
            DataTable table = dba.Query(ManufacturerQuery, langId);
            // The second query runs only when the requested language has no row, so a row for that
            // language always wins over the neutral one.
            if (table.Rows.Count == 0 && manuInfoFallback == ManuInfoFallback.NeutralLanguage)
            {
                table = dba.Query(ManufacturerQuery, 0);
            }

            if (table.Rows.Count == 0)
            {
                return null;
            }

            // Only the first row is read if several match. A DBNull or a value of another type
            // turns into null through the as casts.
            DataRow row = table.Rows[0];
            // DbVersion is the first column of the first version row, converted to a string, or
            // null when that table is empty.
            return new ManuInfo
            {
                Name = row["Name"] as string,
                Adress = row["Adress"] as string,
                Mail = row["Mail"] as string,
                Url = row["Url"] as string,
                Logo = row["Logo"] as byte[],
                DbVersion = dba.Query("SELECT Version FROM DatabaseVersion").Rows.Cast<DataRow>()
                               .Select(version => Convert.ToString(version[0])).FirstOrDefault()
            };
        }
    }
}
