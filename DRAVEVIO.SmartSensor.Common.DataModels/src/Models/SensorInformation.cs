/*
 * Holds one sensor's identity, authentication credentials, type key, firmware version and
 * firmware-update response as plain settable properties implementing ISensorInformation, with no
 * validation.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorInformation : ISensorInformation
    {
        public string AuthenticationID { get; set; }
        public string AuthenticationPassKey { get; set; }
        public string DeviceID { get; set; }
        public SensorTypeKey SensorTypeKey { get; set; }
        public string FirmwareVersion { get; set; }

        public Responses.FirmwareUpdateResponse FirmwareUpdate { get; set; }
    }
}
