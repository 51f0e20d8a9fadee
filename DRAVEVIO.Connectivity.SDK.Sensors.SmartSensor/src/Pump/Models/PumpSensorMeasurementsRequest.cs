using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    public class PumpSensorMeasurementsRequest
    {
        /// <summary>
        /// The time the sensor's clock is set to.
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }

        /// <summary>
        /// Only trend records after this time are read.
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }

        public bool MeasurementOnDemand { get; set; }

        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// Runs a new self-test rather than reading the last one.
        /// </summary>
        public bool IsNewSelfTest { get; set; }

        /// <summary>
        /// Written to the sensor before its nameplate is read, when set.
        /// </summary>
        public PumpSensorNameplate NameplateToBeRestored { get; set; }
    }
}
