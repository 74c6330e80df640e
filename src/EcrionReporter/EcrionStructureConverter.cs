namespace EcrionReporter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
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
        private const int NoticeTypeId = 36;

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
            _data.SetElementValue(field, picture == null ? null : WriteTempFile(picture));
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
                                article.GetEquipments().Select(equipment => new XElement("Equipment", equipment.GetName(lcid))));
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
                elements.Add(new XElement("Picture", WriteTempFile(item.Picture.BinaryContent)));
            }

            elements.AddRange(item.LangDepInfos.Where(info => info.InformationTypeID == NoticeTypeId)
                                  .Select(info => new XElement(info.TypeName, info.GetContent(lcid))));
            return elements;
        }

        /// <summary>
        /// Writes the bytes to a temporary file and returns its file URI for the style sheet.
        /// </summary>
        private string WriteTempFile(byte[] bytes)
        {
            string path = NewTempFile();
            File.WriteAllBytes(path, bytes);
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
