/*
 * Device as returned to clients: the base device fields plus last online status and time, last
 * status, and the owning organization and plant. The online status, online time and both
 * organization and plant IDs are nullable.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceResponseDTO : DeviceBaseDTO
    {
        public bool? lastOnlineStatus { get; set; }
        /// <summary>
        /// Timestamp of last online activity.
        /// </summary>
        public DateTime? lastOnlineTime { get; set; }
        public DeviceStatus lastDeviceStatus { get; set; }
        public int? organizationID { get; set; }
        public string organizationName { get; set; }
        public int? plantID { get; set; }
        public string plantName { get; set; }
    }
}
