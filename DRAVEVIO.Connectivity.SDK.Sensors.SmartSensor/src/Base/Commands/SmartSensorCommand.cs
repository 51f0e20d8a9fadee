/*
 * Defines SmartSensor commands as typed wrappers around command metadata, fixed to the SmartSensor
 * device type.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands
{
    /// <summary>
    /// A command that runs on any SmartSensor.
    /// </summary>
    public class SmartSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<SmartSensorDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartSensorProcessorListener
    {
        internal SmartSensorCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        /// <summary>
        /// Lets a CommandMetadata value be assigned directly where a command of this type is
        /// expected, by wrapping it in a new instance.
        /// </summary>
        public static implicit operator SmartSensorCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new SmartSensorCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
