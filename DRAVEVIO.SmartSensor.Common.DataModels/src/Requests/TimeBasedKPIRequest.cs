/*
 * Bundles an asset's time-based KPI values, addressing the asset by both numeric id and unique id.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class TimeBasedKPIRequest
    {
        public int AssetID { get; set; }

        public IList<TimeBasedKPIValueRequest> Values { get; set; }

        public string AssetUniqueID { get; set; }
    }
}
