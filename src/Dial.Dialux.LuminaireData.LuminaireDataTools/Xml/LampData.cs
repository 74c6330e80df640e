namespace Dial.Dialux.LuminaireData.LuminaireDataTools.Xml
{
    public class LampData
    {
        public enum ShapeType
        {
            LWH = 1,
            DH = 2
        }

        public enum BallastType
        {
            None,
            Electronic,
            Magnetic,
            ElectronicOrMagnetic
        }

        public int Shape { get; set; }

        /// <summary>
        /// Length, or the diameter of a DH shape; like Width and Height in metres.
        /// </summary>
        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public int ColorRenderingIndex { get; set; }

        /// <summary>
        /// In kelvin.
        /// </summary>
        public int ColorTemperature { get; set; }

        /// <summary>
        /// In lumens per watt.
        /// </summary>
        public double Efficacy { get; set; }

        /// <summary>
        /// In lumens.
        /// </summary>
        public double Flux { get; set; }

        public BallastType IntegratedBallast { get; set; }

        public string LampColor { get; set; }

        public string LampType { get; set; }

        /// <summary>
        /// In watts.
        /// </summary>
        public double Power { get; set; }

        public string Socket { get; set; }

        /// <summary>
        /// In volts.
        /// </summary>
        public double Voltage { get; set; }

        public BallastType RequiredBallast { get; set; }

        /// <summary>
        /// In degrees.
        /// </summary>
        public double HalfSpreadDivergence { get; set; }
    }
}
