/*
 * Pairs a device ID string with one int RSSI value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class RSSIValueFeatureModel
    {
        public string DeviceID { get; set; }

        public int RSSIValue { get; set; }
    }
}
