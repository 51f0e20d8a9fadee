/*
 * One KPI entry: a key and a creation time, a value and parameters typed as object, and
 * description and details strings.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    public class TimeBasedKPIValueRequestDTO : BaseDTO
    {
        public string key { get; set; }
        public DateTime createdOn { get; set; }
        public object value { get; set; }
        public string description { get; set; }
        public string details { get; set; }
        public object parameters { get; set; }
    }
}
