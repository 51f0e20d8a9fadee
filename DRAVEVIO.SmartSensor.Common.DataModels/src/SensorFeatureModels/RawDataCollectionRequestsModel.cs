/*
 * Maps each RawDataRequestType to one parameter set, at most once per key, and lists the
 * RawDataProcessingType results.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class RawDataCollectionRequestsModel
    {
        public Dictionary<RawDataRequestType, RawDataCollectionParametersModel> Requests { get; set; }

        public List<RawDataProcessingType> Results { get; set; }
    }
}
