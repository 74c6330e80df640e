namespace Dial.Data.OleDatabases
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A luminaire article: its own geometries (the first one gives its dimensions) and the
    /// geometry combis that hold its equipment.
    /// </summary>
    public class Article : DatabaseObject
    {
        public MountingNode MountingNode { get; set; }

        public List<Geometry> Geometries { get; } = new List<Geometry>();

        public List<GeometryCombi> GeometryCombis { get; } = new List<GeometryCombi>();

        /// <summary>
        /// The Equipment geometries found in the article's geometry combis.
        /// </summary>
        public List<Equipment> GetEquipments()
        {
            return GeometryCombis.SelectMany(combi => combi.Geometries).OfType<Equipment>().ToList();
        }
    }

    public class MountingNode
    {
        public int DialuxMountingType { get; set; }
    }
}
