/*
 * Request that adds one measurement for an asset, given by numeric ID and unique ID string, with
 * the time it was taken, the firmware and application versions, and its trend data entries.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementAddRequestDTO : BaseDTO
    {
        public string uniqueID { get; set; }
        public int assetID { get; set; }
        public string assetUniqueID { get; set; }
        public DateTime measurementTakenOn { get; set; }
        public string firmwareVersion { get; set; }
        public string applicationVersion { get; set; }
        public IList<MeasurementTrendDataDTO> trendData { get; set; }
    }
}
