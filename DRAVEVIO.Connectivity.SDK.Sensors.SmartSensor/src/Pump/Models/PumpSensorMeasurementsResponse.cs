/*
 * Collected result of one pump read: firmware version, battery voltage, nameplate and trend
 * records.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    public class PumpSensorMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Stays null when the battery step fails or is skipped, because that step ignores all
        /// errors.
        /// </summary>
        public float? BatteryVoltage { get; set; }

        /// <summary>
        /// Null when the sensor has no nameplate set.
        /// </summary>
        public PumpSensorNameplate Nameplate { get; set; }

        public List<PumpSensorTrend> Trends { get; set; } = new List<PumpSensorTrend>();
    }
}
