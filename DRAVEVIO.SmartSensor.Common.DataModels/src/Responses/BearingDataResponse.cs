namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Geometry of a bearing. The diameters, angle and roller count are floats, while the outer,
    /// inner and width sizes are whole numbers. No units are stated here.
    /// </summary>
    public class BearingDataResponse
    {
        /// <summary>
        /// Mean Roller Diameter
        /// </summary>
        public float MeanRollerDiameter { get; set; }

        /// <summary>
        /// Pitch Diameter
        /// </summary>
        public float PitchDiameter { get; set; }

        /// <summary>
        /// Contact Angle
        /// </summary>
        public float ContactAngle { get; set; }

        /// <summary>
        /// Number of Rollers
        /// </summary>
        public int NumberOfRollers { get; set; }

        /// <summary>
        /// Bearing out diameter
        /// </summary>
        public int BearingOuterDiameter { get; set; }

        /// <summary>
        /// Bearing inner diameter
        /// </summary>
        public int BearingInnerDiameter { get; set; }

        /// <summary>
        /// Bearing width
        /// </summary>
        public int BearingWidth { get; set; }

    }
}
