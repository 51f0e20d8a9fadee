/*
 * Input for a trend read: the last measurement timestamp as an Int32, and a firmware version
 * string.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoReadTrendRequest
    {
        public Int32 LastMeasurementTimestamp { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
