using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// One device setting, with the value it has now and the value that was asked for.
    /// </summary>
    public class DeviceConfigurationProperty
    {
        /// <summary>
        /// Key enum
        /// </summary>
        public int DevicePropertyKeyID { get; set; }

        /// <summary>
        /// Key name
        /// </summary>
        public string DevicePropertyKeyName { get; set; }

        /// <summary>
        /// Key current value
        /// </summary>
        public string DevicePropertyValue { get; set; }

        /// <summary>
        /// Key new requested value
        /// </summary>
        public string DevicePropertyRequestedValue { get; set; }
    }
}
