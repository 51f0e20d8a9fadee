/*
 * Groups the values a Generic sensor measurement read yields: firmware, battery voltage,
 * nameplate, trend records and battery matrix. Setters are internal, so only this assembly fills
 * it.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models
{
    public class CoMoGenericMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }

        public float BatteryVoltage { get; internal set; }

        public CoMoGenericNameplate Nameplate { get; internal set; }

        public IEnumerable<CoMoGenericTrendData> Trends { get; internal set; }

        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; internal set; }
    }
}
