/*
 * Input for a measurement read; the two timestamps use different units, milliseconds for the
 * current time and seconds for the last measurement.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoMeasurementsRequest
    {
        public long CurrentUnixTimeMillis { get; set; }
        public Int32 LastMeasurementUnixTimeSeconds { get; set; }
        public bool MeasurementOnDemand { get; set; }
        public bool IsSelfTestRequired { get; set; }
        public bool IsNewSelfTest { get; set; }
    }
}
