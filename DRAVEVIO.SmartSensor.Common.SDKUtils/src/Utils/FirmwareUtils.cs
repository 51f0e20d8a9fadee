using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Utils
{
    public static class FirmwareUtils
    {
        /// <summary>
        /// Edwin compares by its own version format (dated versions are older than semantic ones);
        /// the other sensors by their dotted numbers. No minimum means any firmware passes.
        /// </summary>
        public static bool IsFwNewerOrEquals(string firmwareVersion, string minimumFirmwareVersion, SensorType sensorType)
        {
            if (string.IsNullOrEmpty(minimumFirmwareVersion))
            {
                return true;
            }

            return sensorType == SensorType.Edwin
                ? (EdwinVersion)firmwareVersion >= (EdwinVersion)minimumFirmwareVersion
                : firmwareVersion.ToVersion() >= minimumFirmwareVersion.ToVersion();
        }
    }
}
