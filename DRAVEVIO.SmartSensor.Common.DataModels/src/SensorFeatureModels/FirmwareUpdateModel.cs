/*
 * Two nullable uint counters, so null keeps an absent count distinct from 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class FirmwareUpdateModel
    {
        public uint? SuccessfulUpdates { get; set; }

        public uint? StartedUpdates { get; set; }
    }
}
