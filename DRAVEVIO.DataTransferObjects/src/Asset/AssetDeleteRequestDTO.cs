/*
 * Body of a request that deletes an asset: a reason ID, a comment and whether to reset the sensor,
 * with an optional timestamp.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetDeleteRequestDTO : BaseDTO
    {
        public int reasonID { get; set; }
        public string comment { get; set; }
        public bool resetSensor { get; set; }
        public DateTime? resetTimestamp { get; set; }
    }
}
