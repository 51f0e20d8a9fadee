/*
 * Binds generic device commands to the pump sensor device type, so a command built with it targets
 * pump sensors only. Instances are created only from command metadata.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands
{
    /// <summary>
    /// A command that runs on pump sensors only.
    /// </summary>
    public class PumpSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<PumpSensorDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartSensorProcessorListener
    {
        internal PumpSensorCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        /// <summary>
        /// Lets a CommandMetadata value be assigned wherever a pump command is expected. Each
        /// conversion builds a new command.
        /// </summary>
        public static implicit operator PumpSensorCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new PumpSensorCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
