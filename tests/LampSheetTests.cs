/*
 * These tests cover the lamp data sheet. Each builds LampGeometry objects from LampData, runs
 * CreateLampPdf into the Sheet's temporary PDF, and searches pdftotext's output with every space
 * removed. Removing the spaces keeps the layout's column gaps from splitting the expected caption
 * and value pairs.
 */
namespace PdfStandardDocument.Tests
{
    using System.Collections.Generic;
    using Dial.Data.OleDatabases;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;
    using PdfStandardDocument.Structure;
    using Xunit;
    using static Sheet;

    public class LampSheetTests
    {
        private static readonly Translation Texts = new Translation
        {
            BallastElectronic = "electronic ballast",
            PdfTextDimensionsLWH = "L x W x H (mm)",
            PdfTextDimensionsDH = "D x H (mm)",
            PdfTextFlux = "Flux (lm)",
            PdfTextIntegratedBallast = "Integrated ballast",
            PdfTextPower = "Power (W)",
            PdfTextSocket = "Socket"
        };

        [Fact]
        public void CreateLampPdf_WritesTheLampsWithTheirValues()
        {
            using (Sheet sheet = new Sheet())
            {
                // Sizes are given in metres and expected in millimetres: 1.2, 0.026 and 0.03
                // become 1200 x 26 x 30 under the LWH caption.
                LampGeometry tube = Lamp("LED tube T8", new LampData
                {
                    Shape = (int)LampData.ShapeType.LWH, Length = 1.2, Width = 0.026, Height = 0.03,
                    Flux = 2400, IntegratedBallast = LampData.BallastType.Electronic, Power = 16, Socket = "G13"
                });

                new StandardPdf { Translation = Texts }.CreateLampPdf(new List<LampGeometry> { tube }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                string text = sheet.Read().Replace(" ", string.Empty);
                // IntegratedBallast Electronic is expected to print as the BallastElectronic
                // translation after its caption.
                foreach (string expected in new[] { "LEDtubeT8", "LxWxH(mm)1200x26x30", "Flux(lm)2400", "Integratedballastelectronicballast", "Power(W)16", "SocketG13" })
                {
                    Assert.Contains(expected, text);
                }
            }
        }

        [Fact]
        public void CreateLampPdf_CaptionsTheDimensionsOfEachLampByItsShape()
        {
            using (Sheet sheet = new Sheet())
            {
                // The DH shape prints D x H from Length and Height, so 0.06 and 0.108 m become 60
                // x 108.
                LampGeometry bulb = Lamp("Bulb", new LampData { Shape = (int)LampData.ShapeType.DH, Length = 0.06, Height = 0.108 });
                // Without a shape no dimension line is expected: neither the LWH caption nor 500,
                // which is 0.5 m in millimetres, may appear.
                LampGeometry other = Lamp("Other", new LampData { Length = 0.5, Height = 0.5 });

                new StandardPdf { Translation = Texts }.CreateLampPdf(new List<LampGeometry> { bulb, other }, English, sheet.Dba, sheet.PdfPath, ManuInfoFallback.None);

                string text = sheet.Read().Replace(" ", string.Empty);
                Assert.Contains("DxH(mm)60x108", text);
                Assert.DoesNotContain("LxWxH", text);
                Assert.DoesNotContain("500", text);
            }
        }

        /// <summary>
        /// Names the lamp only in English, the language the sheets are made in.
        /// </summary>
        private static LampGeometry Lamp(string name, LampData data)
        {
            LampGeometry lamp = new LampGeometry { LampData = data };
            lamp.SetName(English, name);
            return lamp;
        }
    }
}
