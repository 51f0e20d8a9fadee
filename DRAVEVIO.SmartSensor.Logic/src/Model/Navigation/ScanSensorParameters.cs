using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// Opens the sensor scan page; the page hands the same object back to the closed callback with
    /// the results set.
    /// </summary>
    public class ScanSensorParameters
    {
        public ScanSensorScenario Scenario { get; set; }

        public string Title { get; set; }

        public SensorType[] FilterBySensorTypes { get; set; }

        public AssetExtendedResponse AssetCurrent { get; set; }

        public DeviceModel SelectedDeviceResult { get; set; }

        public bool IsSensorDataChanged { get; set; }

        public bool IsAssetUpdatedResult { get; set; }
    }
}
