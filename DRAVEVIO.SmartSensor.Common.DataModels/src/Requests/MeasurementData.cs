using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// One measurement upload for an asset; values are grouped into timestamped TrendData entries.
    /// </summary>
    public class MeasurementData
    {
        public string UniqueID { get; set; } // allows reference from other objects like relation to a dataflow

        public int AssetID { get; set; }

        public string AssetUniqueID { get; set; }

        // measurement data
        public DateTime MeasurementTakenOn { get; set; }

        //metadata
        public string FirmwareVersion { get; set; }

        public string ApplicationVersion { get; set; }

        public IList<MeasurementTrendData> TrendData { get; set; }

        public DateTime GetLastSyncDateTime() => MeasurementTakenOn;

        /// <summary>
        /// The newest trend entry's time, or MeasurementTakenOn when there is none.
        /// </summary>
        public DateTime GetLastMeasurementDateTime() =>
            TrendData?.Count > 0 ? TrendData.Max(t => t.MeasurementCreatedOn) : MeasurementTakenOn;
    }
}
