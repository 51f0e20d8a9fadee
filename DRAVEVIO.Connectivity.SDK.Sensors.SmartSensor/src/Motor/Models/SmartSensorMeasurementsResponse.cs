/*
 * Result of reading a motor sensor: its firmware version and its trend records, with the list
 * starting empty.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    public class SmartSensorMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }

        public List<SmartSensorTrend> Trends { get; set; } = new List<SmartSensorTrend>();
    }
}
