/*
 * Pairs raw data values, held as a time-based KPI request, with their status as a sensor feature
 * request.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class RawDataResult
    {
        public TimeBasedKPIRequest RawDataValue { get; set; }

        public SensorFeatureRequest RawDataStatus { get; set; }
    }
}
