using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// One timestamped set of field values inside a MeasurementData upload.
    /// </summary>
    public class MeasurementTrendData
    {
        public string UniqueID { get; set; } // allows reference from other objects like relation to a dataflow

        public DateTime MeasurementCreatedOn { get; set; }

        public IList<MeasurementDataField> TrendValues { get; set; }
    }
}
