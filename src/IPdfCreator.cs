/*
 * Contract for building a PDF datasheet from articles or from lamps. It reads from a database in a
 * given language and writes to a given file path, with fallback manufacturer info.
 */
using System.Collections.Generic;

namespace PdfStandardDocument
{
    using Dial.Data.OleDatabases;
    using Structure;

    public interface IPdfCreator
    {
        Translation Translation { get; set; }

        string Font { get; set; }

        void CreatePdf(List<Article> articles, int langId, DBA dba, string pdfFilePath, ManuInfoFallback manuInfoFallback);

        void CreateLampPdf(List<LampGeometry> lamps, int langId, DBA dba, string pdfFilePath, ManuInfoFallback manuInfoFallback);
    }
}
