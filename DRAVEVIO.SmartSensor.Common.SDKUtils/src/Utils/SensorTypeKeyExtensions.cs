using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Utils
{
    public static class SensorTypeKeyExtensions
    {
        /// <summary>
        /// MSR units are reached over REST on Wi-Fi, every other sensor over Bluetooth LE.
        /// </summary>
        public static SensorCommunicationType GetCommunicationType(this SensorTypeKey sensorTypeKey)
        {
            return sensorTypeKey.SensorType == SensorType.MachSenseR ? SensorCommunicationType.RestApiOverWiFi : SensorCommunicationType.BluetoothLE;
        }
    }
}
