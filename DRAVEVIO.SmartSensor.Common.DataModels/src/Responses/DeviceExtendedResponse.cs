using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents device information paramters.
    /// </summary>
    public class DeviceExtendedResponse
    {
        /// <summary>
        /// Device UID (GatewayID)
        /// </summary>
        public string DeviceUID { get; set; }
        /// <summary>
        /// Device Name
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// App Version of the device 
        /// </summary>
        public string AppVersion { get; set; }
        /// <summary>
        /// Last Device status 
        /// </summary>
        public DeviceStatus LastDeviceStatus { get; set; }

        /// <summary>
        /// Last occurring Device online -time stamp
        /// </summary>
        public DateTime LastOnlineTime { get; set; }
        /// <summary>
        /// Container version of the AC.
        /// </summary>
        public string AcContainerVersion { get; set; }

        /// <summary>
        /// AC device firmware version
        /// </summary>
        public string AcFirmwareVersion { get; set; }

        /// <summary>
        /// AC device last online timestamp.
        /// </summary>
        public DateTime AcOnlineTime { get; set; }

        /// <summary>
        /// AC device last offline timestamp.
        /// </summary>
        public DateTime AcOfflineTime { get; set; }

        /// <summary>
        /// AC device online status.
        /// </summary>
        public bool AcOnlineStatus { get; set; }

        /// <summary>
        /// JSON response array of all sensor registered to this gateway.
        /// </summary>
        public IList<DeviceSensorResponse> Sensors { get; set; }
    }
}
