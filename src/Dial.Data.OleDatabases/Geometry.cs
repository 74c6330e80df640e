/*
 * Geometry kinds built on DatabaseObject. The converter reads sizes from an article's first
 * Geometry, lamp values from LampGeometry.LampData, and a photometry id from
 * Equipment.PhotometryFile.ID or from a PhotometricGeometry's own ID.
 */
namespace Dial.Data.OleDatabases
{
    using Dial.Dialux.LuminaireData.LuminaireDataTools.Xml;

    public class Geometry : DatabaseObject
    {
        public double SizeX { get; set; }

        public double SizeY { get; set; }

        public double SizeZ { get; set; }
    }

    public class LampGeometry : Geometry
    {
        public LampData LampData { get; set; }

        public PhotometryFile PhotometryFile { get; set; }
    }

    public class Equipment : Geometry
    {
        public PhotometryFile PhotometryFile { get; set; }
    }

    /// <summary>
    /// A geometry whose ID is that of its photometry.
    /// </summary>
    public class PhotometricGeometry : Geometry
    {
    }

    public class PhotometryFile
    {
        public int ID { get; set; }
    }
}
