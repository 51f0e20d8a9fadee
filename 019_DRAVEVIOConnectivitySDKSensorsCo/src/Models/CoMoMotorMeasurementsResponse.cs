using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }

        public float BatteryVoltage { get; internal set; }

        public CoMoMotorNameplate Nameplate { get; internal set; }

        public IEnumerable<CoMoMotorTrendData> Trends { get; internal set; }

        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; internal set; }
    }
}
