using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// The full feature list for one sensor; features compare equal by key and timestamp only.
    /// </summary>
    public class SensorFeatureRequest
    {
        /// <summary>
        /// Unique identifier for this sensor
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// The sensor's identifier
        /// </summary>
        public string SensorIdentifier { get; set; }

        /// <summary>
        /// The sensor's type identifier
        /// </summary>
        public int SensorTypeId { get; set; }

        /// <summary>
        /// A list of features
        /// </summary>
        public IList<SensorFeatureValueRequest> Features { get; set; }
    }
}
