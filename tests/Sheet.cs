using Xunit;

// The sheets share static state (the font, the selected article) and the style file's path.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PdfStandardDocument.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Dial.Data.OleDatabases;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A luminaire database in memory, made from the shipped schema, and a PDF path to write to.
    /// </summary>
    internal sealed class Sheet : IDisposable
    {
        public const int English = 2057;

        private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");

        public Sheet()
        {
            _connection.Open();
            Dba = new DBA(_connection);
            Dba.Query(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Schema.sql")));
            PdfPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        }

        public DBA Dba { get; }

        public string PdfPath { get; }

        public static Article Article(int id, string name, string description = "")
        {
            Article article = new Article { ID = id };
            article.SetName(English, name);
            article.SetDescription(English, description);
            return article;
        }

        /// <summary>
        /// The content of the notice that StandardPdf added to the item under this type name.
        /// </summary>
        public static string Notice(DatabaseObject item, string typeName)
        {
            return item.LangDepInfos.Where(info => info.TypeName == typeName).Select(info => info.GetContent(English)).SingleOrDefault();
        }

        /// <summary>
        /// What a poppler tool (pdftotext, pdffonts, pdfimages) prints for the PDF, whose path
        /// stands for {0} in the arguments.
        /// </summary>
        public string Read(string tool = "pdftotext", string arguments = "-layout {0} -")
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(tool, string.Format(arguments, "\"" + PdfPath + "\""))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(startInfo))
            {
                return process.StandardOutput.ReadToEnd();
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
            File.Delete(PdfPath);
        }
    }
}
