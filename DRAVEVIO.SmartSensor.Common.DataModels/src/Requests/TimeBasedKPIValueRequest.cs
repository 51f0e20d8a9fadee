/*
 * One KPI value under a key with its creation time, an untyped value, a text description and
 * details, and raw data collection parameters.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class TimeBasedKPIValueRequest
    {
        public string Key { get; set; }

        public DateTime CreatedOn { get; set; }

        public object Value { get; set; }

        public string Description { get; set; }

        public string Details { get; set; }

        public RawDataCollectionRequestsModel Parameters { get; set; }
    }
}
