/*
 * Two byte values, so each is limited to 0 through 255.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class SALTLubricationScheduleValueModel
    {
        public byte LubricationRecurrence { get; set; }

        public byte TimeValue { get; set; }
    }
}
