/*
 * Binds command metadata to the SALT device type, an ISALTProcessorListener listener and input and
 * output types. Because the constructor is internal, other assemblies get a command by implicitly
 * converting a CommandMetadata.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands
{
    public class SALTCommand<TListener, TInput, TOutput>
        : DeviceCommandBase<SALTDeviceType, TListener, TInput, TOutput>
        where TListener : ISALTProcessorListener
    {
        internal SALTCommand(CommandMetadata commandMetadata)
            : base(commandMetadata)
        {
        }

        public static implicit operator SALTCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new SALTCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
