/*
 * Describes one sensor's time on an asset: its identifier, type and firmware, and its
 * commissioning and decommissioning dates, either of which may be null.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetSensorHistoryResponseDTO
    {
        public string sensorIdentifier { get; set; }
        public int sensorTypeID { get; set; }
        public string firmwareVersion { get; set; }
        public DateTime? commisionedOn { get; set; }
        public DateTime? decommisionedOn { get; set; }
    }
}
