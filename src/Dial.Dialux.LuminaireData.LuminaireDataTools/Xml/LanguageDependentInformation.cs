namespace Dial.Dialux.LuminaireData.LuminaireDataTools.Xml
{
    using System.Collections.Generic;

    /// <summary>
    /// A text of an article or a lamp in several languages; InformationTypeID tells its kind.
    /// </summary>
    public class LanguageDependentInformation
    {
        private readonly Dictionary<int, string> _contents = new Dictionary<int, string>();

        public int DialDefined { get; set; }

        public int InformationTypeID { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// The text in the current language, DatabaseInfos.LangId.
        /// </summary>
        public string Content
        {
            get { return GetContent(DatabaseInfos.LangId); }
            set { SetContent(DatabaseInfos.LangId, value); }
        }

        /// <summary>
        /// The text in the given language, or an empty string when it has none.
        /// </summary>
        public string GetContent(int lcid)
        {
            string content;
            return _contents.TryGetValue(lcid, out content) ? content : string.Empty;
        }

        public void SetContent(int lcid, string content)
        {
            _contents[lcid] = content;
        }
    }
}
