using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// What the cloud knows about a sensor: its record, its authentication id, and whether it is
    /// registered at all.
    /// </summary>
    public class SensorInfoResult
    {
        public SensorResponse Sensor { get; set; }

        public string AuthenticationId { get; set; }

        public ApiError Error { get; set; }

        public bool IsRegistered { get; set; }
    }
}
