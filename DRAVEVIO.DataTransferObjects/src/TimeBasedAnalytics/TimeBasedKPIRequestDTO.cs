/*
 * Request that carries a list of KPI values for one asset, given by numeric ID and unique ID
 * string.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    public class TimeBasedKPIRequestDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetUniqueID { get; set; }
        public IList<TimeBasedKPIValueRequestDTO> values { get; set; }
    }
}
