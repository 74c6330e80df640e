/*
 * Holds one selected LampGeometry in a static property shared by every caller.
 */
namespace Dial.Dialux.LuminaireData.LuminaireDataTools
{
    using Dial.Data.OleDatabases;

    public static class ArticleInfoLamp
    {
        public static LampGeometry SelectedArticle { get; set; }
    }
}
