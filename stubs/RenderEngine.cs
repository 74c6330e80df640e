// Stand-in for the XSL-FO rendering engine that EcrionStructureConverter drives, which is outside
// code: it hands the work on to Debian's Apache FOP command line, fop.
namespace EcrionReporter.Engine
{
    using System;
    using System.Diagnostics;

    public static class RenderEngine
    {
        /// <summary>
        /// Transforms the data file with the style sheet into XSL-FO and renders it to the PDF file;
        /// throws with fop's message when fop fails.
        /// </summary>
        public static void Render(string dataFile, string styleSheet, string pdfFile)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(
                "fop", string.Format("-xml \"{0}\" -xsl \"{1}\" -pdf \"{2}\"", dataFile, styleSheet, pdfFile))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };

            using (Process fop = Process.Start(startInfo))
            {
                string errors = fop.StandardError.ReadToEnd();
                fop.WaitForExit();
                if (fop.ExitCode != 0)
                {
                    throw new InvalidOperationException(errors);
                }
            }
        }
    }
}
