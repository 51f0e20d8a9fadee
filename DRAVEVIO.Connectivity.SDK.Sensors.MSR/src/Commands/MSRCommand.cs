/*
 * Binds MSR command metadata to listener, input and output types in the same way as
 * HandHeldCommand. Only this assembly, or the implicit conversion from CommandMetadata, can create
 * one.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands
{
    public class MSRCommand<TListener, TInput, TOutput> : DeviceCommandBase<MSRDeviceType, TListener, TInput, TOutput>
        where TListener : IMSRProcessorListener
    {
        internal MSRCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        public static implicit operator MSRCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new MSRCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
