namespace EcrionReporter.Structure
{
    using System.Collections.Generic;
    using Dial.Data.OleDatabases;

    /// <summary>
    /// Collects the data of a sheet by field name and renders it with the style sheet.
    /// </summary>
    public interface IEcrionStructure
    {
        void AssignText(string field, string text);

        void AssignPicture(string field, byte[] picture);

        void AssignArticleList(string field, List<Article> articles, int lcid);

        void AssignLampList(string field, List<LampGeometry> lamps, int lcid);

        void Render();

        void DeleteTempFiles();
    }
}
