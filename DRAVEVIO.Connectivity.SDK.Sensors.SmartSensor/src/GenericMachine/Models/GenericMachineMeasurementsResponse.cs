/*
 * Result of reading a generic-machine sensor: its firmware version and the trend records that were
 * read.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    public class GenericMachineMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Starts as an empty list.
        /// </summary>
        public List<GenericMachineTrend> Trends { get; set; } = new List<GenericMachineTrend>();
    }
}
