/*
 * Turns a list of articles or lamps into a PDF datasheet through the Ecrion structure converter,
 * then opens the file. Each Create method writes an XSL stylesheet from resources next to the
 * assembly, then builds the settings and a converter. It then rewrites each item in place (smaller
 * pictures, measured and shortened names and descriptions, extra notice entries in its language
 * dependent infos), assigns the sheet texts, renders, and deletes the stylesheet. The static
 * fields _articles and _font carry state into the static stylesheet writer, so _articles must be
 * stored before SaveXslFileFromResource runs. _ecrion must exist before any Assign call.
 */
using System.Diagnostics;
using System.Globalization;

namespace PdfStandardDocument
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Dial.Data.OleDatabases;
    using Dial.Dialux.LuminaireData.LuminaireDataTools;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;
    using Dial.Graphics;
    using PdfStandardDocument.Properties;
    using EcrionReporter;
    using EcrionReporter.Structure;
    using Structure;
    using Image = System.Drawing.Image;

    public partial class StandardPdf : IPdfCreator
    {
        /// <summary>
        /// These six rule strings are only copied into EcrionSettings by InitEcrionSettings; the
        /// parameterless constructor leaves them null.
        /// </summary>
        private string _lampIgnoreRule { get; set; }

        private string _lampIgnoreRuleLogic { get; set; }

        private string _lampIgnoreGroupName { get; set; }

        private string _lampExcludeGroupName { get; set; }

        private string _lampIgnoreDataRuleGroups { get; set; }

        private string _lampIgnoreDataRuleExcludeGroups { get; set; }

        public Translation Translation { get; set; }

        /// <summary>
        /// Read by InitEcrionSettings, so both Create methods call InitPolarSettings just before
        /// it.
        /// </summary>
        private PolarLdcSettings _polarLdcSettings;

        private EcrionSettings _ecrionSettings;

        /// <summary>
        /// Created anew by each Create call; every Assign call and RenderPdf write into it.
        /// </summary>
        private IEcrionStructure _ecrion;

        /// <summary>
        /// Distinct photometry IDs of the current article; AssignNoticeLdc resets it and
        /// GetPhotometricGeometries fills it.
        /// </summary>
        private List<int> _photometricGeometryIds;

        /// <summary>
        /// Static so the static IsUnicode can read it; it holds the items of the most recent Create
        /// call, shared by every instance.
        /// </summary>
        private static IEnumerable<DatabaseObject> _articles;

        /// <summary>
        /// Static, so a Font set on any instance changes the stylesheet font for all of them; null
        /// or empty keeps Arial unless the language rule in SaveXslFileFromResource picks SimSun.
        /// </summary>
        private static string _font;

        public string Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public StandardPdf()
        {
            Translation = new Translation();
        }


        public StandardPdf(string lampIgnoreRule, string logic, string ignoreGroupName, string excludeGroupName,
                               string ignoreLampDataRuleGroups, string ignoreLampDataRuleExcludeGroups)
        {
            Translation = new Translation();
            _lampIgnoreRule = lampIgnoreRule;
            _lampIgnoreRuleLogic = logic;
            _lampIgnoreGroupName = ignoreGroupName;
            _lampExcludeGroupName = excludeGroupName;
            _lampIgnoreDataRuleGroups = ignoreLampDataRuleGroups;
            _lampIgnoreDataRuleExcludeGroups = ignoreLampDataRuleExcludeGroups;
        }

        /// <summary>
        /// Articles are changed in place, so a second call on the same list repeats the mounting
        /// swap and adds the notice entries again.
        /// </summary>
        public void CreatePdf(List<Article> articles, int lcid, DBA dba, string fileName, ManuInfoFallback manuInfoFallback)
        {
            // Stored statically so IsUnicode, called from the static SaveXslFileFromResource, can
            // scan the texts; CreateLampPdf stores its lamps the same way.
            _articles = articles;

            // Zero means no language was given, and 2057 is then used as the locale ID for texts,
            // font choice and date formatting.
            if (lcid == 0)
            {
                lcid = 2057;
            }

            // Static database and language context, set before the converter and the manufacturer
            // lookup are built.
            DatabaseInfos.Dba = dba;
            DatabaseInfos.LangId = lcid;

            var stylefileName = SaveXslFileFromResource(lcid);

            InitPolarSettings();
            _ecrionSettings = InitEcrionSettings(stylefileName, fileName);

            _ecrion = new EcrionStructureConverter(_ecrionSettings, dba);
            var manuInfos = GetManuInfos(dba, lcid, manuInfoFallback);

            // An empty path only comes back when the assembly directory is unknown. The check runs
            // after the converter and manufacturer info are built, and nothing is rendered.
            if (string.IsNullOrEmpty(stylefileName))
            {
                MessageBox.Show(Translation.ErrorPdfIsOpen);
                return;
            }

            Image image;

            foreach (Article article in articles)
            {
                // Static selection that AssignLampInformation reads further down in this
                // iteration.
                ArticleInfo.SelectedArticle = article;

                if (article.Picture != null)
                {
                    image = Imaging.ByteToImage(article.Picture.BinaryContent);

                    // Pictures wider or taller than 250 go to the helper with a 250 by 250 box;
                    // smaller ones are re-encoded at their own size, so every picture passes
                    // through the helper.
                    const int maxSize = 250;
                    if (image.Width > maxSize || image.Height > maxSize)
                    {
                        article.Picture.BinaryContent = GetImageByteArrayForPdf(image, maxSize, maxSize);
                    }
                    else
                    {
                        article.Picture.BinaryContent = GetImageByteArrayForPdf(image, image.Width, image.Height);
                    }
                    image.Dispose();
                }



                // For mounting type 4 the first geometry's sizes rotate in place: X takes Y, Y
                // takes Z, Z takes the old X, so (1, 2, 3) becomes (2, 3, 1).
                if (article.MountingNode != null && article.MountingNode.DialuxMountingType == 4)
                {
                    Geometry material = article.Geometries.FirstOrDefault();

                    if (material != null)
                    {
                        double sizeX = material.SizeX;

                        material.SizeX = material.SizeY;
                        material.SizeY = material.SizeZ;
                        material.SizeZ = sizeX;
                    }
                }

                // Each helper returns a notice text or an empty string, and AssignCustomAttribute
                // skips empty ones. AssignArticleDescription also rewrites the description before
                // the list is assigned. NoticeArticleName gets the possibly shortened name itself,
                // not a notice.
                AssignCustomAttribute(article, "NoticeDescription",
                                      AssignArticleDescription(article, lcid));
                AssignCustomAttribute(article, "NoticeLdcDescription", AssignNoticeLdc(article));
                AssignCustomAttribute(article, "NoticeEquipment", AssignLampInformation());
                AssignCustomAttribute(article, "NoticeArticleName", AssignArticleName(article, lcid));

                // Zero equipments leave the headline empty, so no entry is added.
                string equipmentHeadline = string.Empty;
                if (article.GetEquipments().Count == 1)
                {
                    equipmentHeadline = Translation.PdfEquipmentSingleHeadline;
                }
                else if (article.GetEquipments().Count > 1)
                {
                    equipmentHeadline = Translation.PdfEquipmentMultiHeadline;
                }

                // Added to the article itself: a sheet field would keep only the last article's.
                AssignCustomAttribute(article, "EquipmentHeadline", equipmentHeadline);
            }

            AssignManufacturerInfo(manuInfos, lcid);
            _ecrion.AssignText("NoticeDesign", Translation.NoticeDesignSpecification);
            // Short date pattern "d" of the chosen locale.
            _ecrion.AssignText("Date", DateTime.Now.ToString("d", new CultureInfo(lcid)));
            _ecrion.AssignText("Dimension", Translation.Dimension);

            // Runs after the loop, so the list is built from the rewritten articles.
            _ecrion.AssignArticleList("ArticleList", articles, lcid);

            // RenderPdf may return without rendering; the code below still tries to open the file.
            RenderPdf(fileName);

            // A failure to start the file is swallowed; the finally removes the stylesheet either
            // way.
            try
            {
                Process prc = new Process();
                prc.StartInfo.FileName = fileName;
                prc.Start();
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                if (File.Exists(stylefileName))
                {
                    File.Delete(stylefileName);
                }
            }

            // Cleared after each run; AssignLampInformation returns an empty text while it is
            // null.
            ArticleInfo.ArticleSearchTable = null;
        }

        /// <summary>
        /// Same pipeline as CreatePdf, but for lamps: a lamp stylesheet, a 180 limit for pictures,
        /// dimensions scaled by 1000 and a set of lamp captions assigned before rendering.
        /// </summary>
        public void CreateLampPdf(List<LampGeometry> lamps, int lcid, DBA dba, string fileName, ManuInfoFallback manuInfoFallback)
        {
            if (lcid == 0)
            {
                lcid = 2057;
            }

            _articles = lamps;

            DatabaseInfos.Dba = dba;
            DatabaseInfos.LangId = lcid;

            var stylefileName = SaveXslFileFromResource(lcid, true);

            InitPolarSettings();
            _ecrionSettings = InitEcrionSettings(stylefileName, fileName);

            _ecrion = new EcrionStructureConverter(_ecrionSettings, dba);
            var manuInfos = GetManuInfos(dba, lcid, manuInfoFallback);

            if (string.IsNullOrEmpty(stylefileName))
            {
                MessageBox.Show(Translation.ErrorPdfIsOpen);
                return;
            }

            // Only pictures over 180 in width or height are replaced; smaller ones keep their
            // original bytes.
            const int maxsize = 180;
            Image image;

            foreach (LampGeometry lamp in lamps)
            {
                ArticleInfoLamp.SelectedArticle = lamp;

                if (lamp.Picture != null)
                {
                    image = Imaging.ByteToImage(lamp.Picture.BinaryContent);

                    if (image.Width > maxsize || image.Height > maxsize)
                    {
                        lamp.Picture.BinaryContent = GetImageByteArrayForPdf(image, maxsize, maxsize);
                    }
                    image.Dispose();
                }

                // Scales in place, so AssignLampList receives the lamps already multiplied by
                // 1000.
                ConvertLampDimensions(lamp);

                // Shapes other than LWH and DH leave the dimensions caption unassigned. The caption
                // is added to the lamp itself: a sheet field would keep only the last lamp's.
                if (lamp.LampData.Shape == (int)LampData.ShapeType.LWH)
                {
                    AssignCustomLampAttribute(lamp, "PdfTextDimensions", Translation.PdfTextDimensionsLWH);
                }
                else if (lamp.LampData.Shape == (int)LampData.ShapeType.DH)
                {
                    AssignCustomLampAttribute(lamp, "PdfTextDimensions", Translation.PdfTextDimensionsDH);
                }

                // AssignLampDescription and AssignLampName rewrite the lamp's own texts before
                // AssignLampList reads them.
                AssignCustomLampAttribute(lamp, "NoticeDescription",
                                      AssignLampDescription(lamp, lcid));
                AssignCustomLampAttribute(lamp, "NoticeArticleName",
                                          AssignLampName(lamp, lcid));
            }


            AssignManufacturerInfo(manuInfos, lcid);
            _ecrion.AssignText("NoticeDesign", Translation.NoticeDesignSpecification);
            _ecrion.AssignText("Date", DateTime.Now.ToString("d", new CultureInfo(lcid)));

            _ecrion.AssignLampList("ArticleList", lamps, lcid);

            // Only the lamp sheet gets these captions; CreatePdf assigns none of them.
            SetTranslationsForLampPdf();

            RenderPdf(fileName);

            try
            {
                Process prc = new Process();
                prc.StartInfo.FileName = fileName;
                prc.Start();
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                if (File.Exists(stylefileName))
                {
                    File.Delete(stylefileName);
                }
            }

            ArticleInfo.ArticleSearchTable = null;
        }

        /// <summary>
        /// Assigns the translations present in the Translation class
        /// </summary>
        private void SetTranslationsForLampPdf()
        {
            _ecrion.AssignText("BallastNone", Translation.BallastNone);
            _ecrion.AssignText("BallastElectronic", Translation.BallastElectronic);
            _ecrion.AssignText("BallastMagnetic", Translation.BallastMagnetic);
            _ecrion.AssignText("BallastElectronicOrMagnetic", Translation.BallastElectronicOrMagnetic);
            _ecrion.AssignText("PdfTextColorRenderingIndex", Translation.PdfTextColorRenderingIndex);
            _ecrion.AssignText("PdfTextColorTemperature", Translation.PdfTextColorTemperature);
            _ecrion.AssignText("PdfTextEfficacy", Translation.PdfTextEfficacy);
            _ecrion.AssignText("PdfTextFlux", Translation.PdfTextFlux);
            _ecrion.AssignText("PdfTextIntegratedBallast", Translation.PdfTextIntegratedBallast);
            _ecrion.AssignText("PdfTextLampColor", Translation.PdfTextLampColor);
            _ecrion.AssignText("PdfTextLampType", Translation.PdfTextLampType);
            _ecrion.AssignText("PdfTextPower", Translation.PdfTextPower);
            _ecrion.AssignText("PdfTextSocket", Translation.PdfTextSocket);
            _ecrion.AssignText("PdfTextVoltage", Translation.PdfTextVoltage);
            _ecrion.AssignText("PdfTextRequiredBallast", Translation.PdfTextRequiredBallast);
            _ecrion.AssignText("PdfTextHalfSpreadDivergence", Translation.PdfTextHalfSpreadDivergence);
        }

        /// <summary>
        /// Renders only when the path has a file name and no AcroRd32 window title contains that
        /// name; otherwise it returns silently and no PDF is written.
        /// </summary>
        private void RenderPdf(string fileName)
        {
            string fileNameOnly = Path.GetFileName(fileName);

            if (string.IsNullOrEmpty(fileNameOnly))
            {
                // something wrong no need to create a pdf.
                return;
            }

            // Process names are matched without the .exe extension, and only this one viewer name
            // is checked.
            Process[] pro = Process.GetProcessesByName("AcroRd32");

            foreach (var proc in pro)
            {
                if (proc.MainWindowTitle.Contains(fileNameOnly))
                {
                    // there is already a pdf for open. no need to create a new pdf
                    return;
                }
            }

            // Temporary files are always removed; a render error goes on to the caller.
            try
            {
                _ecrion.Render();
            }
            finally
            {
                _ecrion.DeleteTempFiles();
            }
        }

        /// <summary>
        /// Copies the stylesheet path, output path, polar settings and the six lamp rule strings
        /// taken by the constructor into one settings object.
        /// </summary>
        private EcrionSettings InitEcrionSettings(string path, string pdfFileName)
        {
            return new EcrionSettings
            {
                StyleSheet = path,
                OutputFile = pdfFileName,
                PolarLdcSettings = _polarLdcSettings,
                IgnoreLampRule = _lampIgnoreRule,
                IgnoreLampRuleLogic = _lampIgnoreRuleLogic,
                IgnoreLampGroupName = _lampIgnoreGroupName,
                ExcludeLampGroupName = _lampExcludeGroupName,
                LampIgnoreDataRuleGroups = _lampIgnoreDataRuleGroups,
                LampIgnoreDataRuleExcludeGroups = _lampIgnoreDataRuleExcludeGroups
            };
        }

        /// <summary>
        /// Writes the article or lamp stylesheet to a fixed name beside the executing assembly,
        /// replacing any earlier copy. It returns that path, or an empty string when the assembly
        /// location has no directory.
        /// </summary>
        private static string SaveXslFileFromResource(int lcid, bool lampPdf = false)
        {
            var dirName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (null == dirName)
            {
                return string.Empty;
            }

            var filePath = Path.Combine(dirName, (lampPdf ? "StandardLampDatasheetStyle.xsl" : "StandardDatasheetStyle.xsl"));

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            var xsl = lampPdf ? Resources.StandardLampDatasheetStyle : Resources.StandardDatasheetStyle;

            // A set _font wins. Otherwise locale IDs 2052, 1028 and 1041, or stored texts with
            // OtherLetter characters, switch the font to SimSun. IsUnicode is only evaluated when
            // no font is set and the locale is none of the three.
            if (!string.IsNullOrEmpty(_font) || lcid == 2052 ||
                lcid == 1028 || lcid == 1041 || IsUnicode(lcid))
            {
                if (!string.IsNullOrEmpty(_font))
                {
                    // String.Replace is ordinal and case-sensitive, so only exact "Arial"
                    // occurrences in the stylesheet change.
                    xsl = xsl.Replace("Arial", _font);
                }
                else
                {
                    xsl = xsl.Replace("Arial", "SimSun");
                }
            }

            File.WriteAllText(filePath, xsl);

            return filePath;
        }

        /// <summary>
        /// True when any stored article or lamp text in the requested language or in language 0
        /// contains a character of category OtherLetter; false when nothing was stored.
        /// </summary>
        private static bool IsUnicode(int lcid)
        {
            if (_articles == null)
            {
                return false;
            }

            foreach (DatabaseObject article in _articles)
            {
                foreach (LanguageDependentInformation langDepInfo in article.LangDepInfos)
                {
                    // check current culture for unicode characters
                    var content = langDepInfo.GetContent(lcid);
                    // A name containing a CJK ideograph matches OtherLetter, while accented Latin
                    // letters are upper or lower case letters and do not.
                    if (content.Any(c => char.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter))
                    {
                        return true;
                    }

                    // check neutral culture for unicode characters
                    content = langDepInfo.GetContent(0);
                    if (content.Any(c => char.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Delegates to FactoryManuInfo with the fallback; AssignManufacturerInfo skips all
        /// manufacturer fields when the result is null.
        /// </summary>
        private static ManuInfo GetManuInfos(DBA dba, int langId, ManuInfoFallback manuInfoFallback)
        {
            FactoryManuInfo factory = new FactoryManuInfo();
            ManuInfo manuInfo = factory.CreateManuInfo(dba, langId, manuInfoFallback);
            return manuInfo;
        }
        /// <summary>
        /// Adds a notice-type language dependent entry named by type to the article. Null, empty or
        /// whitespace content adds nothing, and repeated calls add repeated entries, since nothing
        /// checks for an existing one.
        /// </summary>
        private void AssignCustomAttribute(Article article, string type, string content)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                LanguageDependentInformation description = new LanguageDependentInformation();

                description.DialDefined = 0;
                description.InformationTypeID = EcrionStructureConverter.NoticeTypeId;
                description.TypeName = type;
                description.Content = content;

                article.LangDepInfos.Add(description);
            }
        }

        /// <summary>
        /// Same rule as AssignCustomAttribute, applied to a lamp.
        /// </summary>
        private void AssignCustomLampAttribute(LampGeometry lamp, string type, string content)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                LanguageDependentInformation description = new LanguageDependentInformation();

                description.DialDefined = 0;
                description.InformationTypeID = EcrionStructureConverter.NoticeTypeId;
                description.TypeName = type;
                description.Content = content;

                lamp.LangDepInfos.Add(description);
            }
        }

        /// <summary>
        /// Simulates word wrapping of the description in Arial 8 at 160 pixels to count lines. Over
        /// 840 characters or over 28 line entries, the description is cut to 28 wrapped lines plus
        /// "..." and the notice text is returned. Otherwise it is written back unchanged and an
        /// empty string is returned.
        /// </summary>
        private string AssignArticleDescription(Article article, int langId)
        {
            string content = article.GetDescription(langId);
            int lineCount = 0;
            int charCount = 0;
            string wrappedText = string.Empty;
            System.Drawing.Font stringFont = new System.Drawing.Font("arial", 8, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            string currentText = string.Empty;
            string lineText = string.Empty;
            char lastC = new Char();

            foreach (char c in content)
            {
                // CRLF ends a line and flushes the pending line and word. A lone \r or \n flushes
                // nothing and only acts as a word boundary below.
                if (lastC == '\r' && c == '\n')
                {
                    wrappedText = wrappedText + lineText + currentText + "\r\n";
                    lineText = string.Empty;
                    currentText = string.Empty;
                }
                else
                {
                    // Spaces stay in the word, so measured widths include the trailing space.
                    if (c != '\r' && c != '\n')
                    {
                        currentText = currentText + c;
                    }

                    if (c == ' ' || c == '\r' || c == '\n')
                    {

                        // Pixel width of the current line plus the new word; above 160 the line is
                        // closed and the word starts the next one.
                        int width = TextRenderer.MeasureText(lineText + currentText, stringFont).Width;
                        if (width > 160)
                        {
                            wrappedText = wrappedText + lineText + "\r\n";
                            lineText = currentText;
                        }
                        else
                        {
                            lineText = lineText + currentText;
                        }

                        currentText = string.Empty;
                    }
                }
                lastC = c;
                // Counts every character, line-break characters included, against the 840 limit.
                charCount++;
            }
            stringFont.Dispose();

            // Text after the last break is not added to wrappedText, so the truncated form keeps
            // only wrapped full lines, while the untruncated branch keeps the original content.
            var lines = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
            // Every flushed line ends with \r\n, so the split yields one trailing empty entry:
            // three flushed lines give four entries, and an empty text gives one.
            lineCount = lines.Count;
            // Example: 30 CRLF-separated short lines give 31 entries, so the first 28 are kept,
            // each followed by \r\n, and "..." is appended. A 900-character text with no breaks
            // keeps only the lines the width rule closed.
            if (charCount > 840 || lineCount > 28)
            {
                lineCount = Math.Min(lineCount, 28);
                lines.RemoveRange(lineCount, (lines.Count - lineCount));
                content = string.Empty;
                foreach (string s in lines)
                {
                    content = content + s + "\r\n";
                }
                article.SetDescription(langId, content + "...");

                // The returned notice marks the description as shortened; the caller stores it as
                // NoticeDescription.
                return Translation.NoticeDescription;
            }
            else
            {
                article.SetDescription(langId, content);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same wrapping and limits as AssignArticleDescription, but lines close above 200 pixels
        /// instead of 160.
        /// </summary>
        private string AssignLampDescription(LampGeometry lamp, int langId)
        {
            string content = lamp.GetDescription(langId);
            int lineCount = 0;
            int charCount = 0;
            string wrappedText = string.Empty;
            System.Drawing.Font stringFont = new System.Drawing.Font("arial", 8, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            string currentText = string.Empty;
            string lineText = string.Empty;
            char lastC = new Char();

            foreach (char c in content)
            {
                if (lastC == '\r' && c == '\n')
                {
                    wrappedText = wrappedText + lineText + currentText + "\r\n";
                    lineText = string.Empty;
                    currentText = string.Empty;
                }
                else
                {
                    if (c != '\r' && c != '\n')
                    {
                        currentText = currentText + c;
                    }

                    if (c == ' ' || c == '\r' || c == '\n')
                    {

                        int width = TextRenderer.MeasureText(lineText + currentText, stringFont).Width;
                        if (width > 200)
                        {
                            wrappedText = wrappedText + lineText + "\r\n";
                            lineText = currentText;
                        }
                        else
                        {
                            lineText = lineText + currentText;
                        }

                        currentText = string.Empty;
                    }
                }
                lastC = c;
                charCount++;
            }
            stringFont.Dispose();

            var lines = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
            lineCount = lines.Count;
            if (charCount > 840 || lineCount > 28)
            {

                lineCount = Math.Min(lineCount, 28);
                lines.RemoveRange(lineCount, (lines.Count - lineCount));
                content = string.Empty;
                foreach (string s in lines)
                {
                    content = content + s + "\r\n";
                }
                lamp.SetDescription(langId, content + "...");
                return Translation.NoticeDescription;
            }
            else
            {
                lamp.SetDescription(langId, content);
            }
            return string.Empty;
        }

        private string AssignArticleName(Article article, int langId)
        {
            string name = article.GetName(langId);
            int fitWidth = 0;
            int maxWidth = 500;
            int maxLines = 2;
            int lineNumber = 1;
            int lineIndex = 0;
            bool cutOff = false;
            System.Drawing.Font stringFont = new System.Drawing.Font("arial", 25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);

            // Words are split at single spaces only.
            string[] splitText = name.Split(new char[] { ' ' });

            // On the second overflow the name is cut before word x and x is set to the count to end
            // the loop.
            for (int x = 0; x < splitText.Count(); x++)
            {
                fitWidth += TextRenderer.MeasureText(splitText[x], stringFont).Width;

                if (fitWidth < maxWidth)
                {
                    fitWidth += TextRenderer.MeasureText(" ", stringFont).Width;
                }
                else
                {
                    lineNumber++;
                    if (lineNumber == maxLines)
                    {
                        // Reserves room for the ellipsis on the last allowed line.
                        maxWidth -= TextRenderer.MeasureText("...", stringFont).Width;
                        fitWidth = 0;
                    }
                    else if (lineNumber > maxLines)
                    {
                        lineIndex = x;
                        x = splitText.Count();
                        cutOff = true;
                    }
                    else
                    {
                        fitWidth = 0;
                    }
                }
            }
            stringFont.Dispose();

            if (cutOff)
            {
                // Keeps words 0 to lineIndex - 1.
                Array.Resize(ref splitText, lineIndex);
                name = string.Join(" ", splitText);
                name += "...";
                article.SetName(langId, name);
            }

            return name;
        }

        /// <summary>
        /// Same layout rule as AssignArticleName, applied to the lamp's name.
        /// </summary>
        private string AssignLampName(LampGeometry lamp, int langId)
        {
            string name = lamp.GetName(langId);
            int fitWidth = 0;
            int maxWidth = 500;
            int maxLines = 2;
            int lineNumber = 1;
            int lineIndex = 0;
            bool cutOff = false;
            System.Drawing.Font stringFont = new System.Drawing.Font("arial", 25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);

            string[] splitText = name.Split(new char[] { ' ' });

            for (int x = 0; x < splitText.Count(); x++)
            {
                fitWidth += TextRenderer.MeasureText(splitText[x], stringFont).Width;

                if (fitWidth < maxWidth)
                {
                    fitWidth += TextRenderer.MeasureText(" ", stringFont).Width;
                }
                else
                {
                    lineNumber++;
                    if (lineNumber == maxLines)
                    {
                        maxWidth -= TextRenderer.MeasureText("...", stringFont).Width;
                        fitWidth = 0;
                    }
                    else if (lineNumber > maxLines)
                    {
                        lineIndex = x;
                        x = splitText.Count();
                        cutOff = true;
                    }
                    else
                    {
                        fitWidth = 0;
                    }
                }
            }
            stringFont.Dispose();

            if (cutOff)
            {
                Array.Resize(ref splitText, lineIndex);
                name = string.Join(" ", splitText);
                name += "...";
                lamp.SetName(langId, name);
            }

            return name;
        }

        /// <summary>
        /// Returns the LDC notice text when the article's geometry tree holds more than one
        /// distinct photometry ID, else an empty string; a null article also gives an empty string.
        /// </summary>
        private string AssignNoticeLdc(Article article)
        {
            if (null == article)
            {
                return string.Empty;
            }

            _photometricGeometryIds = new List<int>();
            GetPhotometricGeometries(article.GeometryCombis);

            if (_photometricGeometryIds != null && _photometricGeometryIds.Count > 1)
            {
                return Translation.NoticeLdcPart;
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the static ArticleInfo selection and search table rather than a parameter. It
        /// returns the equipment notice only when more than three standard equipment lamps are
        /// found, so 3 gives an empty string and 4 gives the notice.
        /// </summary>
        private string AssignLampInformation()
        {
            if (ArticleInfo.SelectedArticle == null)
            {
                return string.Empty;
            }

            if (ArticleInfo.ArticleSearchTable == null)
            {
                return string.Empty;
            }

            List<int> standardLamps = LampInfo.GetStandardEquipmentLampsFromSearchTable(ArticleInfo.ArticleSearchTable);

            if (standardLamps == null || standardLamps.Count == 0)
            {
                return string.Empty;
            }

            if (standardLamps.Count > 3)
            {
                return Translation.NoticeEquipment;
            }

            return string.Empty;
        }

        /// <summary>
        /// converting Dimension of the lamp from m to mm
        /// </summary>
        /// <param name="lamp"></param>
        private void ConvertLampDimensions(LampGeometry lamp)
        {
            double length = lamp.LampData.Length;
            double width = lamp.LampData.Width;
            double height = lamp.LampData.Height;

            // Scales in place, so 0.6 becomes 600, and a lamp passed through twice is multiplied
            // by 1000 again.
            lamp.LampData.Length = length * 1000;
            lamp.LampData.Width = width * 1000;
            lamp.LampData.Height = height * 1000;
        }

        /// <summary>
        /// A null ManuInfo leaves every manufacturer field unassigned.
        /// </summary>
        private void AssignManufacturerInfo(ManuInfo manuInfo, int langId)
        {
            if (manuInfo == null)
            {
                return;
            }

            _ecrion.AssignText("ManufName", manuInfo.Name);
            _ecrion.AssignText("ManufAdress", manuInfo.Adress);
            _ecrion.AssignText("ManufMail", manuInfo.Mail);
            // The translated prefix and DbVersion are joined with no separator.
            _ecrion.AssignText("ManufNoticeDial", Translation.NoticeCreatedByDial + manuInfo.DbVersion);
            _ecrion.AssignText("ManufWeb", manuInfo.Url);
            _ecrion.AssignPicture("ManufLogo", manuInfo.Logo);
        }
        /// <summary>
        /// Collects distinct photometry IDs into the shared list, which AssignNoticeLdc starts anew
        /// for each article.
        /// </summary>
        private void GetPhotometricGeometries(IEnumerable<GeometryCombi> geometryCombis)
        {
            if (_photometricGeometryIds == null)
            {
                _photometricGeometryIds = new List<int>();
            }

            if (geometryCombis == null)
            {
                return;
            }

            foreach (GeometryCombi geoCombi in geometryCombis)
            {
                foreach (Geometry geometry in geoCombi.Geometries)
                {
                    // Types are compared exactly, so subclasses of PhotometricGeometry or
                    // Equipment are not collected here.
                    if (object.Equals(geometry.GetType(), typeof(PhotometricGeometry)))
                    {
                        PhotometricGeometry photoGeometry = geometry as PhotometricGeometry;

                        if (photoGeometry != null && !_photometricGeometryIds.Contains(photoGeometry.ID))
                        {
                            _photometricGeometryIds.Add(photoGeometry.ID);
                        }
                    }
                    else if (object.Equals(geometry.GetType(), typeof(Equipment)))
                    {
                        Equipment equipment = geometry as Equipment;
                        if (equipment != null && equipment.PhotometryFile != null)
                        {

                            if (!_photometricGeometryIds.Contains(equipment.PhotometryFile.ID))
                            {
                                _photometricGeometryIds.Add(equipment.PhotometryFile.ID);
                            }
                        }
                    }

                    // Called once per geometry of this combi; the Contains checks keep the IDs
                    // distinct however often the nested combis are walked.
                    GetPhotometricGeometries(geoCombi.GeometryCombis);
                }

                foreach (GeometryOptional geoOption in geoCombi.GeometryOptionals)
                {
                    foreach (Geometry geometryOption in geoOption.Geometries)
                    {
                        // Among optional geometries only exact LampGeometry entries with a
                        // photometry file count.
                        if (object.Equals(geometryOption.GetType(), typeof(LampGeometry)))
                        {
                            LampGeometry lampGeometry = geometryOption as LampGeometry;
                            if (lampGeometry != null && lampGeometry.PhotometryFile != null)
                            {
                                if (!_photometricGeometryIds.Contains(lampGeometry.PhotometryFile.ID))
                                {
                                    _photometricGeometryIds.Add(lampGeometry.PhotometryFile.ID);
                                }
                            }
                        }
                    }
                }

                // Optional combis are walked recursively as well.
                foreach (GeometryCombiOptional geoCombiOption in geoCombi.GeometryCombiOptionals)
                {
                    GetPhotometricGeometries(geoCombiOption.GeometryCombis);
                }
            }
        }

        /// <summary>
        /// Public helper used by both Create methods; the sizing itself is done by PdfImageHelper.
        /// </summary>
        public static byte[] GetImageByteArrayForPdf(Image image, int sizeX, int sizeY)
        {
            return PdfImageHelper.GetResizedImageByteArray(image, sizeX, sizeY);
        }
    }
}
