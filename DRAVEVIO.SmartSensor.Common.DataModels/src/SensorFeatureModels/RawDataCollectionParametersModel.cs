/*
 * Maps each RawDataParameterType to a nullable float, so a key can be present without a value.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class RawDataCollectionParametersModel
    {
        public Dictionary<RawDataParameterType, float?> Parameters { get; set; }
    }
}
