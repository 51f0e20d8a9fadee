using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands
{
    /// <summary>
    /// Define a base class CoMo Command based on DeviceCommandBase but with specify CoMoDeviceType
    /// </summary>
    /// <typeparam name="TListener">The invoker listener</typeparam>
    /// <typeparam name="TInput">The input object type</typeparam>
    /// <typeparam name="TOutput">The output object type</typeparam>
    public class CoMoGenericCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoGenericDeviceType, TListener, TInput, TOutput>
        where TListener : ICoMoProcessorListener
    {
        internal CoMoGenericCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {

        }

        /// <summary>
        /// Lets a CommandMetadata be assigned directly where a typed command is expected, which is
        /// how command definitions are declared.
        /// </summary>
        public static implicit operator CoMoGenericCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new CoMoGenericCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
