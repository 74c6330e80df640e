namespace Dial.Dialux.LuminaireData.LuminaireDataTools
{
    using System.Data;
    using Dial.Data.OleDatabases;

    public static class ArticleInfo
    {
        private static Article _selectedArticle;

        /// <summary>
        /// Selecting an article loads its rows of the article-lamp search table from
        /// DatabaseInfos.Dba into ArticleSearchTable.
        /// </summary>
        public static Article SelectedArticle
        {
            get { return _selectedArticle; }
            set
            {
                _selectedArticle = value;
                ArticleSearchTable = DatabaseInfos.Dba.Query(
                    "SELECT LampID, StandardEquipment FROM ArticleLampSearch WHERE ArticleID = @p0", value.ID);
            }
        }

        public static DataTable ArticleSearchTable { get; set; }
    }
}
