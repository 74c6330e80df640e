namespace Dial.Data.OleDatabases
{
    using System.Collections.Generic;
    using System.Linq;
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;

    /// <summary>
    /// What articles and geometries share: an id, a picture and the language dependent texts,
    /// among them the name and the description, told apart by their InformationTypeID.
    /// </summary>
    public abstract class DatabaseObject
    {
        private const int NameTypeId = 1;

        private const int DescriptionTypeId = 2;

        public int ID { get; set; }

        public Picture Picture { get; set; }

        public List<LanguageDependentInformation> LangDepInfos { get; } = new List<LanguageDependentInformation>();

        public string GetName(int langId)
        {
            return GetText(NameTypeId, langId);
        }

        public void SetName(int langId, string name)
        {
            SetText(NameTypeId, langId, name);
        }

        public string GetDescription(int langId)
        {
            return GetText(DescriptionTypeId, langId);
        }

        public void SetDescription(int langId, string description)
        {
            SetText(DescriptionTypeId, langId, description);
        }

        /// <summary>
        /// The text in the language asked for, else the neutral one (language 0).
        /// </summary>
        private string GetText(int typeId, int langId)
        {
            LanguageDependentInformation info = LangDepInfos.FirstOrDefault(i => i.InformationTypeID == typeId);
            if (info == null)
            {
                return string.Empty;
            }

            string text = info.GetContent(langId);
            return text.Length > 0 ? text : info.GetContent(0);
        }

        private void SetText(int typeId, int langId, string text)
        {
            LanguageDependentInformation info = LangDepInfos.FirstOrDefault(i => i.InformationTypeID == typeId);
            if (info == null)
            {
                info = new LanguageDependentInformation { InformationTypeID = typeId };
                LangDepInfos.Add(info);
            }

            info.SetContent(langId, text);
        }
    }

    public class Picture
    {
        public byte[] BinaryContent { get; set; }
    }
}
