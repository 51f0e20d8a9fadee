/*
 * Shared template for requests the sensor answers only with an acknowledgement. A subclass
 * supplies the request type, how to encode its input and which listener callback to fire, and
 * ExecuteAsync runs them in that order.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// A request the sensor only acknowledges: sends the encoded input, tells the listeners and
    /// returns true.
    /// </summary>
    internal abstract class WriteProcessorBase<TInput, TListener> : SmartSensorProcessor<TInput, bool, TListener>
        where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Fixed at construction, so each subclass instance always sends the same request type.
        /// </summary>
        private readonly byte _requestType;

        protected WriteProcessorBase(BluetoothTransporter transporter, byte requestType) : base(transporter)
        {
            _requestType = requestType;
        }

        protected override async Task<bool> ExecuteAsync(TInput input)
        {
            // Encode runs before the request is sent. If the awaited request throws, OnWritten is
            // never reached.
            await RequestAsync(_requestType, Encode(input));
            Listeners.DispatchEvents(OnWritten);
            return true;
        }

        protected abstract byte[] Encode(TInput input);

        protected abstract void OnWritten(TListener listener);
    }
}
