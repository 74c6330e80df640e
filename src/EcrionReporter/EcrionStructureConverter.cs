namespace EcrionReporter
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using Dial.Data.OleDatabases;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;
    using Engine;
    using Structure;

    /// <summary>
    /// Collects the sheet's data as XML, its pictures as temporary files, and renders it with
    /// the settings' style sheet.
    /// </summary>
    public class EcrionStructureConverter : IEcrionStructure
    {
        /// <summary>
        /// The InformationTypeID of the notices that StandardPdf adds to an article or a lamp.
        /// </summary>
        public const int NoticeTypeId = 36;

        private readonly EcrionSettings _settings;

        private readonly DBA _dba;

        private readonly XElement _data = new XElement("Data");

        private readonly List<string> _tempFiles = new List<string>();

        public EcrionStructureConverter(EcrionSettings settings, DBA dba)
        {
            _settings = settings;
            _dba = dba;
        }

        /// <summary>
        /// A field assigned again keeps the last value; a null text leaves the field out.
        /// </summary>
        public void AssignText(string field, string text)
        {
            _data.SetElementValue(field, text);
        }

        public void AssignPicture(string field, byte[] picture)
        {
            _data.SetElementValue(field, picture == null ? null : WriteTempFile(path => File.WriteAllBytes(path, picture)));
        }

        public void AssignArticleList(string field, List<Article> articles, int lcid)
        {
            _data.Add(new XElement(field, articles.Select(article => ArticleElement(article, lcid))));
        }

        /// <summary>
        /// Writes each lamp with its LampData values under their property names; the dimensions
        /// are in millimetres by then.
        /// </summary>
        public void AssignLampList(string field, List<LampGeometry> lamps, int lcid)
        {
            _data.Add(new XElement(field, lamps.Select(lamp => new XElement(
                "Lamp",
                CommonElements(lamp, lcid),
                typeof(LampData).GetProperties().Select(value => new XElement(value.Name, value.GetValue(lamp.LampData)))))));
        }

        public void Render()
        {
            string dataFile = NewTempFile();
            _data.Save(dataFile);
            RenderEngine.Render(dataFile, _settings.StyleSheet, _settings.OutputFile);
        }

        public void DeleteTempFiles()
        {
            _tempFiles.ForEach(File.Delete);
            _tempFiles.Clear();
        }

        private XElement ArticleElement(Article article, int lcid)
        {
            Geometry geometry = article.Geometries.FirstOrDefault();

            return new XElement("Article",
                                CommonElements(article, lcid),
                                geometry == null ? null : new[]
                                {
                                    new XElement("SizeX", geometry.SizeX),
                                    new XElement("SizeY", geometry.SizeY),
                                    new XElement("SizeZ", geometry.SizeZ)
                                },
                                article.GetEquipments().Select(equipment => new XElement("Equipment", equipment.GetName(lcid))),
                                PolarPicture(article),
                                OptionalLamps(article, lcid));
        }

        /// <summary>
        /// The optional lamps of the article's geometry combis that the lamp-ignore rules keep, with
        /// their power and flux unless their group is in LampIgnoreDataRuleGroups and not in
        /// LampIgnoreDataRuleExcludeGroups.
        /// </summary>
        private IEnumerable<XElement> OptionalLamps(Article article, int lcid)
        {
            foreach (GeometryOptional optional in article.GeometryCombis.SelectMany(combi => combi.GeometryOptionals))
            {
                bool withValues = !InGroups(optional.Name, _settings.LampIgnoreDataRuleGroups) || InGroups(optional.Name, _settings.LampIgnoreDataRuleExcludeGroups);
                foreach (LampGeometry lamp in optional.Geometries.OfType<LampGeometry>())
                {
                    string name = lamp.GetName(lcid);
                    if (!IsIgnored(name, optional.Name))
                    {
                        yield return new XElement("Lamp",
                                                  new XElement("Name", name),
                                                  withValues ? new[] { new XElement("Power", lamp.LampData.Power), new XElement("Flux", lamp.LampData.Flux) } : null);
                    }
                }
            }
        }

        /// <summary>
        /// A lamp of ExcludeLampGroupName is kept; any other is left out when its name matches
        /// IgnoreLampRule and (with the logic AND) or (else) its group is IgnoreLampGroupName.
        /// </summary>
        private bool IsIgnored(string name, string group)
        {
            if (IsGroup(group, _settings.ExcludeLampGroupName))
            {
                return false;
            }

            bool byName = !string.IsNullOrEmpty(_settings.IgnoreLampRule) && Regex.IsMatch(name, _settings.IgnoreLampRule);
            bool byGroup = IsGroup(group, _settings.IgnoreLampGroupName);
            return string.Equals(_settings.IgnoreLampRuleLogic, "AND", StringComparison.OrdinalIgnoreCase) ? byName && byGroup : byName || byGroup;
        }

        /// <summary>
        /// Whether the group is the one named; an empty name names none.
        /// </summary>
        private static bool IsGroup(string group, string name)
        {
            return !string.IsNullOrEmpty(name) && group == name;
        }

        /// <summary>
        /// Whether the group is one of the comma-separated names.
        /// </summary>
        private static bool InGroups(string group, string names)
        {
            return names != null && names.Split(',').Any(name => IsGroup(group, name.Trim()));
        }

        /// <summary>
        /// The name, description, picture and notices of an article or a lamp in the sheet's language.
        /// </summary>
        private List<XElement> CommonElements(DatabaseObject item, int lcid)
        {
            List<XElement> elements = new List<XElement>
            {
                new XElement("Name", item.GetName(lcid)),
                new XElement("Description", item.GetDescription(lcid))
            };

            if (item.Picture != null)
            {
                elements.Add(new XElement("Picture", WriteTempFile(path => File.WriteAllBytes(path, item.Picture.BinaryContent))));
            }

            elements.AddRange(item.LangDepInfos.Where(info => info.InformationTypeID == NoticeTypeId)
                                  .Select(info => new XElement(info.TypeName, info.GetContent(lcid))));
            return elements;
        }

        /// <summary>
        /// The polar light distribution picture of the article's first photometry in its geometry
        /// combis; null when it has none or the database has no rows for it.
        /// </summary>
        private XElement PolarPicture(Article article)
        {
            int? photometryId = article.GeometryCombis.SelectMany(combi => combi.Geometries)
                                       .Select(geometry => geometry is PhotometricGeometry ? geometry.ID : (geometry as Equipment)?.PhotometryFile?.ID)
                                       .FirstOrDefault(id => id != null);
            if (photometryId == null)
            {
                return null;
            }

            var rows = _dba.Query("SELECT CPlane, Gamma, Intensity FROM Photometry WHERE PhotometryID = @p0 ORDER BY Gamma", photometryId.Value)
                           .Rows.Cast<DataRow>()
                           .Select(row => new { Plane = Convert.ToInt32(row[0]), Gamma = Convert.ToDouble(row[1]) * Math.PI / 180, Intensity = Convert.ToDouble(row[2]) })
                           .ToList();
            if (rows.Count == 0)
            {
                return null;
            }

            PolarLdcSettings settings = _settings.PolarLdcSettings;
            float centre = settings.Size / 2f;
            double scale = (centre - 2) / rows.Max(row => row.Intensity);

            // Gamma 0 points down; the first plane of a curve lies right of the centre, its opposite left.
            Func<int, int, IEnumerable<PointF>> side = (plane, direction) => rows.Where(row => row.Plane == plane).Select(row => new PointF(
                centre + direction * (float)(row.Intensity * scale * Math.Sin(row.Gamma)),
                centre + (float)(row.Intensity * scale * Math.Cos(row.Gamma))));

            using (Bitmap bitmap = new Bitmap(settings.Size, settings.Size))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.White);
                for (int circle = 1; circle <= 4; circle++)
                {
                    float radius = (centre - 2) * circle / 4;
                    graphics.DrawEllipse(Pens.LightGray, centre - radius, centre - radius, 2 * radius, 2 * radius);
                }

                DrawCurve(graphics, settings.ColorC0C180, side(0, 1).Concat(side(180, -1).Reverse()).ToArray());
                DrawCurve(graphics, settings.ColorC90C270, side(90, 1).Concat(side(270, -1).Reverse()).ToArray());
                return new XElement("Ldc", WriteTempFile(path => bitmap.Save(path, ImageFormat.Png)));
            }
        }

        private static void DrawCurve(Graphics graphics, Color color, PointF[] points)
        {
            if (points.Length > 1)
            {
                using (Pen pen = new Pen(color, 2))
                {
                    graphics.DrawLines(pen, points);
                }
            }
        }

        /// <summary>
        /// Writes a temporary file and returns its file URI for the style sheet.
        /// </summary>
        private string WriteTempFile(Action<string> write)
        {
            string path = NewTempFile();
            write(path);
            return new Uri(path).AbsoluteUri;
        }

        private string NewTempFile()
        {
            string path = Path.GetTempFileName();
            _tempFiles.Add(path);
            return path;
        }
    }
}
