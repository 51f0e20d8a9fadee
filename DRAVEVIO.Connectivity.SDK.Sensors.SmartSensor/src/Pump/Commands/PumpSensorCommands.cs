using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands
{
    /// <summary>
    /// Command set of the pump sensor: the base commands and reading its measurements.
    /// </summary>
    public class PumpSensorCommands : SmartSensorBaseCommands
    {
        /// <summary>
        /// Reads firmware, battery, nameplate (restoring it first when asked), sets the clock,
        /// runs the self-test when required, reads the new trend records and the on-demand one.
        /// </summary>
        public PumpSensorCommand<IReadMeasurementsListener, PumpSensorMeasurementsRequest, PumpSensorMeasurementsResponse> ReadMeasurements => New(typeof(ReadMeasurementsProcessor));

        private PumpSensorCommands()
        {
        }

        public static new readonly PumpSensorCommands Instance = new PumpSensorCommands();
    }
}
