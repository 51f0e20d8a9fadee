/*
 * Fixes the shared processor base to use EdwinError as its error type and IEdwinBaseListener-based
 * listeners, so derived Edwin processors only need a Bluetooth transporter to be built.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base
{
    internal abstract class EdwinProcessor<T, TK, V> : ProcessorBase<T, TK, V, EdwinError>
        where V : IEdwinBaseListener
    {
        protected EdwinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }
    }
}
