namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Sensor features enabled for the firmware. Similar to featuretype contract, but this class
    /// is used to simplify the display of data at the client.
    /// </summary>
    public class FirmwareSensorFeatureResponse
    {
        /// <summary>
        /// Gets or sets the type name.
        /// </summary>
        public string FeatureTypeName { get; set; }

        /// <summary>
        /// Gets or sets the type datatype.
        /// Bool, int, etc.
        /// </summary>
        public string FeatureDataType { get; set; }

        /// <summary>
        /// Gets or sets the type unique key.
        /// </summary>
        public string FeatureTypeKey { get; set; }

        /// <summary>
        /// True, check active. False - otherwise.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// True, if the meta is visible. False - otherwise.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the sequence number
        /// </summary>
        public int FeatureKeySequenceNo { get; set; }
    }
}
