// The library's caller in short: makes a SQLite luminaire database from the shipped schema,
// builds a few articles and lamps in code and writes their data sheets.
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Dial.Data.OleDatabases;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;
    using Mono.Data.Sqlite;
    using PdfStandardDocument;
    using PdfStandardDocument.Structure;

    internal static class Program
    {
        /// <summary>
        /// Language id under which every text here is stored and in which the sheets are made; a
        /// text asked for in another language falls back to language 0, which nothing here sets,
        /// and so comes back empty.
        /// </summary>
        private const int English = 2057;

        /// <summary>
        /// All work stays inside the using block: an in-memory SQLite database lives only while its
        /// connection is open, so the schema, the rows and both PDF runs must finish first.
        /// </summary>
        private static void Main()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PdfStandardDocumentExample");
            Directory.CreateDirectory(folder);

            using (SqliteConnection connection = new SqliteConnection("Data Source=:memory:"))
            {
                connection.Open();
                DBA dba = new DBA(connection);
                // The schema must exist before any INSERT below; Resources/Schema.sql is read from
                // the executable's folder, so the file has to be copied to the output.
                dba.Query(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Schema.sql")));
                // DBA.Query binds the six values in order to @p0 to @p5; the last one is a
                // generated 360 × 120 PNG stored as bytes.
                dba.Query("INSERT INTO ManufacturerInfo VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 0, "Lumen & Partner Lighting Ltd",
                          "1 Lamplighter Lane\nBrightwood BW1 2LX", "sales@lumen-partner.example", "www.lumen-partner.example",
                          Picture(360, 120, Color.DarkOrange));
                dba.Query("INSERT INTO DatabaseVersion VALUES ('2026.12')");
                foreach (int lamp in new[] { 11, 12, 13, 14 })
                {
                    dba.Query("INSERT INTO ArticleLampSearch VALUES (1, @p0, 1)", lamp);
                }

                // Photometry 1 is a wide beam, narrower in the C90-C270 plane; photometry 2 is a narrow beam.
                foreach (int plane in new[] { 0, 90, 180, 270 })
                {
                    // Gamma takes 13 angles per plane, 0 to 180 in steps of 15, so each photometry
                    // gets 4 × 13 = 52 rows.
                    for (int gamma = 0; gamma <= 180; gamma += 15)
                    {
                        // Clamped so nothing shines upward: at gamma 120 the cosine is -0.5 and
                        // the intensity becomes 0.
                        double cosine = Math.Max(0, Math.Cos(gamma * Math.PI / 180));
                        // One statement inserts a row for each photometry, reusing @p0 and @p1. At
                        // gamma 60 photometry 1 gives 400 × 0.5 = 200 in C0 and C180 but 400 ×
                        // 0.25 = 100 in C90 and C270, while photometry 2 gives 900 × 0.5^8 ≈ 3.5.
                        dba.Query("INSERT INTO Photometry VALUES (1, @p0, @p1, @p2), (2, @p0, @p1, @p3)", plane, gamma,
                                  400 * (plane % 180 == 0 ? cosine : cosine * cosine), 900 * Math.Pow(cosine, 8));
                    }
                }

                // Leaves out the lamps named Fluorescent..., but those of the group Legacy, and lists the
                // lamps of the group Emergency without their values.
                StandardPdf pdf = new StandardPdf("^Fluorescent", "OR", null, "Legacy", "Emergency", null) { Translation = Texts() };
                string articlePdf = Path.Combine(folder, "articles.pdf");
                pdf.CreatePdf(Articles(), English, dba, articlePdf, ManuInfoFallback.NeutralLanguage);
                Console.WriteLine(articlePdf);

                string lampPdf = Path.Combine(folder, "lamps.pdf");
                // Both sheets share one StandardPdf, with its lamp rules and texts.
                pdf.CreateLampPdf(Lamps(), English, dba, lampPdf, ManuInfoFallback.NeutralLanguage);
                Console.WriteLine(lampPdf);
            }
        }

        /// <summary>
        /// There is one ballast text per LampData.BallastType value and one dimension text per
        /// ShapeType; Dimension names metres, the unit of the article sizes below.
        /// </summary>
        private static Translation Texts()
        {
            return new Translation
            {
                Dimension = "Dimensions (m)",
                NoticeCreatedByDial = "Created from the luminaire database, version ",
                NoticeDescription = "The description has been shortened.",
                NoticeDesignSpecification = "Subject to changes in design and specification.",
                NoticeEquipment = "More lamps are available as standard equipment.",
                NoticeLdcPart = "The light distribution shows one part of the luminaire.",
                PdfEquipmentSingleHeadline = "Equipment",
                PdfEquipmentMultiHeadline = "Equipments",
                BallastNone = "none",
                BallastElectronic = "electronic",
                BallastMagnetic = "magnetic",
                BallastElectronicOrMagnetic = "electronic or magnetic",
                PdfTextDimensionsLWH = "Length x width x height (mm)",
                PdfTextDimensionsDH = "Diameter x height (mm)",
                PdfTextColorRenderingIndex = "Colour rendering index",
                PdfTextColorTemperature = "Colour temperature (K)",
                PdfTextEfficacy = "Efficacy (lm/W)",
                PdfTextFlux = "Luminous flux (lm)",
                PdfTextIntegratedBallast = "Integrated ballast",
                PdfTextLampColor = "Lamp colour",
                PdfTextLampType = "Lamp type",
                PdfTextPower = "Power (W)",
                PdfTextSocket = "Socket",
                PdfTextVoltage = "Voltage (V)",
                PdfTextRequiredBallast = "Required ballast",
                PdfTextHalfSpreadDivergence = "Half spread divergence (degrees)"
            };
        }

        /// <summary>
        /// The downlight's Equipment carries photometries, so it gets a polar picture; the batten
        /// has only grouped optional lamps, so the lamp rules act on it and it gets no Ldc element.
        /// </summary>
        private static List<Article> Articles()
        {
            Article downlight = Article(1, "Downlight DL 200 LED", "Recessed downlight with a white aluminium reflector.\r\n"
                                        + "Opal diffuser for glare-free light.", 0.2, 0.2, 0.12, 1);
            downlight.Picture = new Picture { BinaryContent = Picture(400, 300, Color.SteelBlue) };
            GeometryCombi combi = new GeometryCombi();
            // PolarPicture takes the first photometry id it finds, so photometry 1 is drawn,
            // scaled to its peak of 400 at gamma 0; photometry 2 only appears as the second
            // equipment name.
            combi.Geometries.Add(Named(new Equipment { PhotometryFile = new PhotometryFile { ID = 1 } }, "LED module 3000 K, 2000 lm"));
            combi.Geometries.Add(Named(new Equipment { PhotometryFile = new PhotometryFile { ID = 2 } }, "LED module 4000 K, 2100 lm"));
            downlight.GeometryCombis.Add(combi);

            // Joining 60 null entries gives 59 spaces, each replaced by the 43-character sentence,
            // so the description is 2,537 characters long.
            Article batten = Article(2, "Batten luminaire BL 1500 with a diffuser of opal polycarbonate for rooms with high ceilings and corridors",
                                     string.Join(" ", new string[60]).Replace(" ", "Impact resistant housing of polycarbonate. "),
                                     1.5, 0.08, 0.1, 4);
            batten.Picture = new Picture { BinaryContent = Picture(200, 120, Color.SeaGreen) };
            // This combi has no Geometries, so GetEquipments returns an empty list and
            // PolarPicture finds no photometry.
            GeometryCombi lamps = new GeometryCombi();
            // Groups match by exact, case-sensitive name. Standard mixes a name matching
            // ^Fluorescent with one that doesn't, Legacy has only a matching one, and Emergency
            // has none.
            lamps.GeometryOptionals.Add(Optional("Standard", OptionalLamp("LED tube T8 1500 mm", 24, 3600), OptionalLamp("Fluorescent tube T8 58 W", 58, 5200)));
            lamps.GeometryOptionals.Add(Optional("Legacy", OptionalLamp("Fluorescent tube T5 49 W", 49, 4300)));
            lamps.GeometryOptionals.Add(Optional("Emergency", OptionalLamp("Emergency LED module", 3, 150)));
            batten.GeometryCombis.Add(lamps);
            return new List<Article> { downlight, batten };
        }

        private static List<LampGeometry> Lamps()
        {
            LampGeometry tube = Named(new LampGeometry(), "LED tube T8 1200 mm");
            tube.SetDescription(English, "Replaces fluorescent T8 tubes on magnetic ballasts.");
            tube.Picture = new Picture { BinaryContent = Picture(300, 60, Color.LightGray) };
            // Efficacy is stored, not derived: 2400 / 16 = 150 here, while the bulb's 1055 / 8.8 ≈
            // 119.9 is given as 120. IntegratedBallast stays at its default, None.
            tube.LampData = new LampData
            {
                Shape = (int)LampData.ShapeType.LWH, Length = 1.2, Width = 0.026, Height = 0.03,
                ColorRenderingIndex = 80, ColorTemperature = 4000, Efficacy = 150, Flux = 2400, LampColor = "neutral white",
                LampType = "LED tube", Power = 16, Socket = "G13", Voltage = 230, RequiredBallast = LampData.BallastType.Magnetic,
                HalfSpreadDivergence = 60
            };

            // No picture is set, so CommonElements writes no Picture element for this lamp.
            LampGeometry bulb = Named(new LampGeometry(), "LED bulb A60 E27");
            bulb.SetDescription(English, "Frosted bulb with an integrated driver.");
            // For a DH shape Length is the diameter, 0.06 m; Width stays 0 and RequiredBallast
            // stays None.
            bulb.LampData = new LampData
            {
                Shape = (int)LampData.ShapeType.DH, Length = 0.06, Height = 0.108,
                ColorRenderingIndex = 90, ColorTemperature = 2700, Efficacy = 120, Flux = 1055, IntegratedBallast = LampData.BallastType.Electronic,
                LampColor = "warm white", LampType = "LED bulb", Power = 8.8, Socket = "E27", Voltage = 230, HalfSpreadDivergence = 150
            };
            return new List<LampGeometry> { tube, bulb };
        }

        /// <summary>
        /// The group becomes GeometryOptional.Name, which the lamp rules compare by exact equality.
        /// </summary>
        private static GeometryOptional Optional(string group, params LampGeometry[] lamps)
        {
            GeometryOptional optional = new GeometryOptional { Name = group };
            optional.Geometries.AddRange(lamps);
            return optional;
        }

        /// <summary>
        /// Only Power and Flux are set, the two values OptionalLamps writes; the other LampData
        /// values keep their defaults.
        /// </summary>
        private static LampGeometry OptionalLamp(string name, double power, double flux)
        {
            return Named(new LampGeometry { LampData = new LampData { Power = power, Flux = flux } }, name);
        }

        /// <summary>
        /// ArticleElement reads the sizes from the first geometry only, so each article gets
        /// exactly one.
        /// </summary>
        private static Article Article(int id, string name, string description, double x, double y, double z, int mountingType)
        {
            Article article = new Article { ID = id, MountingNode = new MountingNode { DialuxMountingType = mountingType } };
            article.SetName(English, name);
            article.SetDescription(English, description);
            article.Geometries.Add(new Geometry { SizeX = x, SizeY = y, SizeZ = z });
            return article;
        }

        /// <summary>
        /// Returns the same type it was given, so an Equipment or a LampGeometry stays typed for
        /// adding or further filling; the constraint supplies SetName.
        /// </summary>
        private static T Named<T>(T item, string name) where T : DatabaseObject
        {
            item.SetName(English, name);
            return item;
        }

        /// <summary>
        /// A PNG picture of the given size: an ellipse of the colour on white.
        /// </summary>
        private static byte[] Picture(int width, int height, Color color)
        {
            // All three are disposed on leaving; ToArray copies the bytes before that, whatever
            // the stream's position.
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                // A new Bitmap starts transparent, hence the white fill.
                graphics.Clear(Color.White);
                // Integer arithmetic insets the ellipse by an eighth on each side: 400 × 300 gives
                // the corner (50, 37) and the size 300 × 225.
                graphics.FillEllipse(new SolidBrush(color), width / 8, height / 8, width * 3 / 4, height * 3 / 4);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
