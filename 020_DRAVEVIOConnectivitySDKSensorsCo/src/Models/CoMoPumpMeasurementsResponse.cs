using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }

        public float BatteryVoltage { get; internal set; }

        public CoMoPumpNameplate Nameplate { get; internal set; }

        public IEnumerable<CoMoPumpTrendData> Trends { get; internal set; }

        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; internal set; }
    }
}
