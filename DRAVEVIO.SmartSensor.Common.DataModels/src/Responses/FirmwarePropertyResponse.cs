using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Firmware property response
    /// </summary>
    public class FirmwarePropertyResponse
    {
        /// <summary>
        /// FirmwarePropertyType
        /// </summary>
        public FirmwarePropertyType PropertyType { get; set; }

        /// <summary>
        /// PropertyValue
        /// </summary>
        public object PropertyValue { get; set; }
    }
}
