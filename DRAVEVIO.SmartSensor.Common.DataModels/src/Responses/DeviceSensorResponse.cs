using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Information about sensors present at the device
    /// </summary>
    public class DeviceSensorResponse
    {
        /// <summary>
        /// Unique ID of sensor(Reference to EUI). So sensor term refers to Live sensor object.
        /// </summary>
        public string SensorIdentifier { get; set; }

        /// <summary>
        /// Rssi Status
        /// </summary>
        public int Rssi { get; set; }

        /// <summary>
        /// FirmwareVersion
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Last Activity timestamp.
        /// </summary>
        public DateTime? LastActivity { get; set; }

        /// <summary>
        /// Subscription status. False, if not active. In such case, the firmware version will be 0
        /// though it exists already.
        /// </summary>
        public bool IsSubscriptionActive { get; set; }

        /// <summary>
        /// Collected by Device Unique ID 
        /// </summary>
        public string CollectedByDeviceUniqueID { get; set; }

        /// <summary>
        /// Collected by Device Type ID
        /// </summary>
        public DeviceType CollectedByDeviceTypeID { get; set; }
    }
}
