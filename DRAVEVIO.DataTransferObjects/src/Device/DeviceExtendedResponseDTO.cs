/*
 * Detailed device view. It combines the device's own version, status and last online time, the
 * versions and online/offline times of an "ac" component, and the sensors the device reports.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceExtendedResponseDTO : BaseDTO
    {
        public string deviceUID { get; set; }
        public string deviceName { get; set; }
        public string appVersion { get; set; }
        public DeviceStatus lastDeviceStatus { get; set; }
        /// <summary>
        /// Not nullable, unlike DeviceResponseDTO.lastOnlineTime, so an unknown time shows as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime lastOnlineTime { get; set; }
        public string acContainerVersion { get; set; }
        public string acFirmwareVersion { get; set; }
        public DateTime acOnlineTime { get; set; }
        public DateTime acOfflineTime { get; set; }
        public bool acOnlineStatus { get; set; }
        public IList<DeviceSensorResponseDTO> sensors { get; set; }
    }
}
