namespace Dial.Dialux.LuminaireData.LuminaireDataTools.Xml
{
    public class LampData
    {
        public enum ShapeType
        {
            LWH = 1,
            DH = 2
        }

        public int Shape { get; set; }

        /// <summary>
        /// Length, or the diameter of a DH shape; like Width and Height in metres.
        /// </summary>
        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
