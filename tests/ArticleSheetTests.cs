/*
 * These xUnit tests build articles in memory, run StandardPdf.CreatePdf against a Sheet's
 * in-memory database and temporary PDF path, and then check two kinds of result. One is the text
 * that poppler tools pull out of the PDF. The other is the changes CreatePdf leaves on the
 * articles themselves: shortened names and descriptions, rotated sizes, and notices added to
 * LangDepInfos. Each test disposes its Sheet at the end, so the database and the PDF last for that
 * test only. Tests run one at a time because the sheets share static state.
 */
namespace PdfStandardDocument.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Dial.Data.OleDatabases;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;
    using PdfStandardDocument.Structure;
    using Xunit;
    using static Sheet;

    public class ArticleSheetTests
    {
        /// <summary>
        /// Every StandardPdf in this class gets this translation, so the assertions can look for
        /// the exact captions and notices that the sheet should print or attach.
        /// </summary>
        private static readonly Translation Texts = new Translation
        {
            Dimension = "Dimensions (m)",
            NoticeCreatedByDial = "Database version ",
            NoticeDescription = "The description is shortened.",
            NoticeDesignSpecification = "Subject to change.",
            NoticeEquipment = "More lamps are standard equipment.",
            NoticeLdcPart = "One part of the light distribution.",
            PdfEquipmentSingleHeadline = "Equipment:"
        };

        [Fact]
        public void CreatePdf_WritesTheArticlesAndTheManufacturer()
        {
            using (Sheet sheet = new Sheet())
            {
                // The value list has no column names, so it follows the table's column order with
                // LangID first. The Logo is NULL. Because the fallback passed below is None, this
                // English row is the only way the manufacturer can reach the sheet.
                sheet.Dba.Query("INSERT INTO ManufacturerInfo VALUES (@p0, 'Lumen Ltd', '1 Lamp Lane', 'sales@lumen.example', 'www.lumen.example', NULL)", English);
                // This value becomes ManuInfo.DbVersion, and the test expects it printed after
                // NoticeCreatedByDial, giving "Database version 7.1".
                sheet.Dba.Query("INSERT INTO DatabaseVersion VALUES ('7.1')");
                Article downlight = Article(1, "Downlight DL 200", "Recessed downlight.");
                // The test expects these sizes printed as "Dimensions (m) 0.2 x 0.3 x 0.1":
                // metres, in X, Y, Z order.
                downlight.Geometries.Add(new Geometry { SizeX = 0.2, SizeY = 0.3, SizeZ = 0.1 });
                Article spot = Article(2, "Spot SP 50", "Adjustable spot.");
                // The spot's lamp sits in a geometry combination. Its English name is expected
                // under the "Equipment:" headline.
                GeometryCombi combi = new GeometryCombi();
                Equipment module = new Equipment();
                module.SetName(English, "LED module 3000 K");
                combi.Geometries.Add(module);
                spot.GeometryCombis.Add(combi);

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { downlight, spot }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                string text = sheet.Read();
                // The last entry is today's date in the English culture's short pattern, taken
                // when the test runs, so the sheet is expected to show the day it was made.
                foreach (string expected in new[]
                {
                    "Lumen Ltd", "1 Lamp Lane", "sales@lumen.example", "www.lumen.example", "Downlight DL 200", "Recessed downlight.",
                    "Dimensions (m) 0.2 x 0.3 x 0.1", "Spot SP 50", "Adjustable spot.", "Equipment:", "LED module 3000 K", "Subject to change.",
                    "Database version 7.1", DateTime.Now.ToString("d", new CultureInfo(English))
                })
                {
                    Assert.Contains(expected, text);
                }
            }
        }

        [Fact]
        public void CreatePdf_CutsALongDescriptionToWrappedLinesAndAddsTheNotice()
        {
            using (Sheet sheet = new Sheet())
            {
                // Thirty repeats of a 31-character sentence make 930 characters. The assertions
                // below expect it cut to between 100 and 840 characters and ended with a line
                // break and "...".
                Article longText = Article(1, "Long", string.Concat(Enumerable.Repeat("Housing of die-cast aluminium. ", 30)));
                Article manyLines = Article(2, "Lines", string.Concat(Enumerable.Range(1, 30).Select(line => "Line " + line + "\r\n")));
                // This text is short enough to be left as it is, and so it gets no
                // NoticeDescription.
                Article shortText = Article(3, "Short", "Opal diffuser.");

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { longText, manyLines, shortText }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                // CreatePdf leaves the shortened text on the article itself, so the test reads it
                // back through GetDescription.
                Assert.EndsWith("\r\n...", longText.GetDescription(English));
                Assert.InRange(longText.GetDescription(English).Length, 100, 840);
                Assert.Equal(string.Concat(Enumerable.Range(1, 28).Select(line => "Line " + line + "\r\n")) + "...", manyLines.GetDescription(English));
                Assert.Equal("Opal diffuser.", shortText.GetDescription(English));
                // Notice finds the LangDepInfos entry by type name. Each shortened description
                // carries the translated notice, while the unchanged one has none, which gives
                // null.
                Assert.Equal(Texts.NoticeDescription, Notice(longText, "NoticeDescription"));
                Assert.Equal(Texts.NoticeDescription, Notice(manyLines, "NoticeDescription"));
                Assert.Null(Notice(shortText, "NoticeDescription"));
                Assert.Contains(Texts.NoticeDescription, sheet.Read());
            }
        }

        /// <summary>
        /// Thirty 9-letter words joined by spaces make 299 characters.
        /// </summary>
        [Fact]
        public void CreatePdf_CutsANameLongerThanTwoLines()
        {
            using (Sheet sheet = new Sheet())
            {
                string longName = string.Join(" ", Enumerable.Repeat("Luminaire", 30));
                Article longNamed = Article(1, longName);
                Article shortNamed = Article(2, "Spot SP 50");

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { longNamed, shortNamed }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                // The name is expected cut at a word and ended with "Luminaire...". The length
                // bounds check that at least 20 characters are kept and at least 20 are dropped.
                string name = longNamed.GetName(English);
                Assert.EndsWith("Luminaire...", name);
                Assert.InRange(name.Length, 20, longName.Length - 20);
                // The shortened name is also attached word for word as the NoticeArticleName
                // notice.
                Assert.Equal(name, Notice(longNamed, "NoticeArticleName"));
                Assert.Equal("Spot SP 50", shortNamed.GetName(English));
            }
        }

        [Fact]
        public void CreatePdf_RotatesTheDimensionsOfMountingType4()
        {
            using (Sheet sheet = new Sheet())
            {
                Article wall = Article(1, "Wall");
                // Only mounting type 4 is expected to change the sizes. X, Y, Z = 1, 2, 3 come
                // back as 2, 3, 1: the new X is the old Y, the new Y the old Z, and the new Z the
                // old X.
                wall.MountingNode = new MountingNode { DialuxMountingType = 4 };
                wall.Geometries.Add(new Geometry { SizeX = 1, SizeY = 2, SizeZ = 3 });
                Article ceiling = Article(2, "Ceiling");
                ceiling.MountingNode = new MountingNode { DialuxMountingType = 1 };
                ceiling.Geometries.Add(new Geometry { SizeX = 1, SizeY = 2, SizeZ = 3 });

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { wall, ceiling }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                // The test reads the result from the article's own geometry list, so it expects
                // CreatePdf to change the geometries it was handed.
                Geometry rotated = wall.Geometries[0];
                Assert.Equal(new[] { 2.0, 3, 1 }, new[] { rotated.SizeX, rotated.SizeY, rotated.SizeZ });
                Geometry kept = ceiling.Geometries[0];
                Assert.Equal(new[] { 1.0, 2, 3 }, new[] { kept.SizeX, kept.SizeY, kept.SizeZ });
            }
        }

        [Fact]
        public void CreatePdf_AddsTheEquipmentNoticeForMoreThanThreeStandardLamps()
        {
            using (Sheet sheet = new Sheet())
            {
                // Article 1 has four standard lamps; article 2 three, one of them twice, and one that is not standard.
                foreach (int[] row in new[]
                {
                    new[] { 1, 11, 1 }, new[] { 1, 12, 1 }, new[] { 1, 13, 1 }, new[] { 1, 14, 1 },
                    new[] { 2, 21, 1 }, new[] { 2, 22, 1 }, new[] { 2, 23, 1 }, new[] { 2, 23, 1 }, new[] { 2, 24, 0 }
                })
                {
                    // The values follow the table's column order: article, lamp, and the standard
                    // flag used in the comment above.
                    sheet.Dba.Query("INSERT INTO ArticleLampSearch VALUES (@p0, @p1, @p2)", row[0], row[1], row[2]);
                }
                Article fourLamps = Article(1, "Four");
                Article threeLamps = Article(2, "Three");

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { fourLamps, threeLamps }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                // Article 1 has four distinct standard lamps. Article 2's duplicate row for lamp
                // 23 must count once, which leaves three and so no notice for it.
                Assert.Equal(Texts.NoticeEquipment, Notice(fourLamps, "NoticeEquipment"));
                Assert.Null(Notice(threeLamps, "NoticeEquipment"));
                Assert.Contains(Texts.NoticeEquipment, sheet.Read());
            }
        }

        [Fact]
        public void CreatePdf_TakesTheManufacturerOfTheLanguageElseAsTheFallbackSays()
        {
            using (Sheet sheet = new Sheet())
            {
                // Only LangID and Name are filled. Language 1031 has its own row and English has
                // none, so English can only reach "Neutral Ltd" through the fallback.
                sheet.Dba.Query("INSERT INTO ManufacturerInfo (LangID, Name) VALUES (0, 'Neutral Ltd'), (1031, 'Deutsch GmbH')");
                List<Article> articles = new List<Article> { Article(1, "Spot") };
                StandardPdf pdf = new StandardPdf { Translation = Texts };

                // Every CreatePdf below writes to the same PdfPath, so each Read sees only the
                // latest sheet.
                pdf.CreatePdf(articles, 1031, sheet.Dba, sheet.PdfPath, ManuInfoFallback.NeutralLanguage);
                Assert.Contains("Deutsch GmbH", sheet.Read());
                Assert.DoesNotContain("Neutral Ltd", sheet.Read());

                pdf.CreatePdf(articles, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.NeutralLanguage);
                Assert.Contains("Neutral Ltd", sheet.Read());

                // With None and no English row the sheet has no manufacturer, yet it is still
                // made, as the article name in it shows.
                pdf.CreatePdf(articles, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);
                Assert.DoesNotContain("Neutral Ltd", sheet.Read());
                Assert.Contains("Spot", sheet.Read());
            }
        }

        [Fact]
        public void CreatePdf_DrawsTheLightDistributionOfTheFirstPhotometryThatHasRows()
        {
            using (Sheet sheet = new Sheet())
            {
                foreach (int plane in new[] { 0, 90, 180, 270 })
                {
                    // Two rows are added for each plane 0, 90, 180 and 270, all under photometry
                    // ID 1, so IDs 2 and 3 have no rows.
                    sheet.Dba.Query("INSERT INTO Photometry VALUES (1, @p0, 0, 100), (1, @p0, 90, 50)", plane);
                }
                Article measured = Article(1, "Measured");
                measured.GeometryCombis.Add(new GeometryCombi());
                // The first geometry, ID 1, has rows. The equipment's photometry file, ID 2, has
                // none, so the picture has to come from the first photometry that has data.
                measured.GeometryCombis[0].Geometries.AddRange(new Geometry[] { new PhotometricGeometry { ID = 1 }, new Equipment { PhotometryFile = new PhotometryFile { ID = 2 } } });
                Article unmeasured = Article(2, "Unmeasured");
                unmeasured.GeometryCombis.Add(new GeometryCombi());
                // The only photometry here, ID 3, has no rows, so this article is expected to get
                // no picture and no NoticeLdcDescription.
                unmeasured.GeometryCombis[0].Geometries.Add(new PhotometricGeometry { ID = 3 });

                new StandardPdf { Translation = Texts }.CreatePdf(new List<Article> { measured, unmeasured }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                // Each article has a page of its own; pdfimages lists an image's page first and its type third.
                IEnumerable<string> imagePages = sheet.Read("pdfimages", "-list {0}").Split('\n').Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                                                      .Where(columns => columns.Length > 2 && columns[2] == "image").Select(columns => columns[0]);
                // No manufacturer is loaded, so there is no logo, and the only image must be the
                // polar picture on the measured article's page, page 1.
                Assert.Equal(new[] { "1" }, imagePages);
                Assert.Contains(Texts.NoticeLdcPart, sheet.Read());
                Assert.Null(Notice(unmeasured, "NoticeLdcDescription"));
            }
        }

        [Fact]
        public void CreatePdf_ListsTheOptionalLampsThatTheLampIgnoreRulesKeep()
        {
            using (Sheet sheet = new Sheet())
            {
                Article batten = Article(1, "Batten");
                batten.GeometryCombis.Add(new GeometryCombi());
                // Each optional lamp's flux is ten times its power, so the LED tube's 24 W gives
                // 240 lm.
                batten.GeometryCombis[0].GeometryOptionals.AddRange(new[]
                {
                    Optional("Standard", "LED tube", 24), Optional("Standard", "Halogen lamp", 40),
                    Optional("Legacy", "Halogen classic", 60), Optional("Emergency", "Emergency module", 3)
                });
                List<Article> articles = new List<Article> { batten };

                // With these rules, the Standard group's lamp whose name matches ^Halogen is
                // dropped. The Legacy group keeps its halogen lamp with its power, and the
                // Emergency module is listed without its 3 W.
                new StandardPdf("^Halogen", "OR", null, "Legacy", "Emergency", null) { Translation = Texts }.CreatePdf(articles, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);
                string text = sheet.Read();
                Assert.Contains("LED tube: 24 W, 240 lm", text);
                Assert.DoesNotContain("Halogen lamp", text);
                Assert.Contains("Halogen classic: 60 W", text);
                Assert.Contains("Emergency module", text);
                Assert.DoesNotContain("3 W", text);

                // With "and" and only the Standard group given, the Standard halogen lamp is still
                // dropped. The Legacy lamp stays, and the Emergency module now shows its power.
                new StandardPdf("^Halogen", "and", "Standard", null, null, null) { Translation = Texts }.CreatePdf(articles, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);
                text = sheet.Read();
                Assert.Contains("LED tube", text);
                Assert.DoesNotContain("Halogen lamp", text);
                Assert.Contains("Halogen classic", text);
                Assert.Contains("Emergency module: 3 W", text);
            }
        }

        [Fact]
        public void CreatePdf_ReplacesArialWithTheFont()
        {
            using (Sheet sheet = new Sheet())
            {
                // The font is reset in finally, so it is cleared even when CreatePdf throws. The
                // sheets share the font as static state, so a leftover Courier would carry into
                // later tests.
                StandardPdf pdf = new StandardPdf { Translation = Texts, Font = "Courier" };
                try
                {
                    pdf.CreatePdf(new List<Article> { Article(1, "Spot") }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);
                }
                finally
                {
                    pdf.Font = null;
                }

                // pdffonts lists the fonts embedded in the PDF. Courier must be among them, in
                // place of Arial.
                Assert.Contains("Courier", sheet.Read("pdffonts", "{0}"));
            }
        }

        /// <summary>
        /// Puts one English-named lamp, with flux equal to ten times its power, into an optional
        /// group that carries the given name.
        /// </summary>
        private static GeometryOptional Optional(string group, string lampName, double power)
        {
            LampGeometry lamp = new LampGeometry { LampData = new LampData { Power = power, Flux = 10 * power } };
            lamp.SetName(English, lampName);
            GeometryOptional optional = new GeometryOptional { Name = group };
            optional.Geometries.Add(lamp);
            return optional;
        }
    }
}
