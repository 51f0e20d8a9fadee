namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the metadata of a measurement type object.
    /// </summary>
    public class MeasurementTypeMetadata
    {
        /// <summary>
        /// Gets or sets the measurement type code.
        /// </summary>
        /// <value>
        /// The measurement type code.
        /// </value>
        public string MeasurementTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the measurement type.
        /// </summary>
        /// <value>
        /// The name of the measurement type.
        /// </value>
        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// Gets or sets the measurement unit group id.
        /// </summary>
        /// <value>
        /// The measurement unit group id.
        /// </value>
        public int MeasurementUnitGroupID { get; set; }
    }
}
