/*
 * A sensor seen by a device: its identifier, signal strength (RSSI), firmware version and last
 * activity. It also records the device that collected it and whether its subscription is active.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceSensorResponseDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public int rssi { get; set; }
        public string firmwareVersion { get; set; }
        public DateTime? lastActivity { get; set; }
        public string collectedByDeviceUniqueID { get; set; }
        public int collectedByDeviceTypeID { get; set; }
        public bool isSubscriptionActive { get; set; }
    }
}
