/*
 * Nested groupings of an article's geometries. The converter reads only each top-level combi's
 * Geometries, for equipment names and the photometry, and its GeometryOptionals, whose Name groups
 * the optional lamps for the lamp rules.
 */
namespace Dial.Data.OleDatabases
{
    using System.Collections.Generic;

    public class GeometryCombi
    {
        public List<Geometry> Geometries { get; } = new List<Geometry>();

        public List<GeometryCombi> GeometryCombis { get; } = new List<GeometryCombi>();

        public List<GeometryOptional> GeometryOptionals { get; } = new List<GeometryOptional>();

        public List<GeometryCombiOptional> GeometryCombiOptionals { get; } = new List<GeometryCombiOptional>();
    }

    public class GeometryOptional
    {
        /// <summary>
        /// The lamp group of the optional geometries.
        /// </summary>
        public string Name { get; set; }

        public List<Geometry> Geometries { get; } = new List<Geometry>();
    }

    public class GeometryCombiOptional
    {
        public List<GeometryCombi> GeometryCombis { get; } = new List<GeometryCombi>();
    }
}
