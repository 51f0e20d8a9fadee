/*
 * Fixes the transport of the generic command processor to Bluetooth, so subclasses only choose
 * their input, output, listener and error types.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// A command processor over Bluetooth.
    /// </summary>
    public abstract class ProcessorBase<TInput, TOutput, TListener, TError> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, TError>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        protected ProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
        }
    }
}
