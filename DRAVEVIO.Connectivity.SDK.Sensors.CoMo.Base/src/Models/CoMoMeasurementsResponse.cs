/*
 * Result of a full CoMo measurement read. Its setters are internal, so only the SDK fills it, and
 * any part that was not read keeps its default value.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoMeasurementsResponse<TNameplate, TTrend>
    {
        public string FirmwareVersion { get; internal set; }

        public float BatteryVoltage { get; internal set; }

        public TNameplate Nameplate { get; internal set; }

        public IEnumerable<TTrend> Trends { get; internal set; }

        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; internal set; }
    }
}
