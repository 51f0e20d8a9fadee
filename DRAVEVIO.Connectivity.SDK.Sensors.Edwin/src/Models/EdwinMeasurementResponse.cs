/*
 * Measurement result pairing the firmware version string with the list of trend records.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinMeasurementResponse
    {
        public string FirmwareVersion { get; set; }

        public List<EdwinTrend> TrendList { get; set; }
    }
}
