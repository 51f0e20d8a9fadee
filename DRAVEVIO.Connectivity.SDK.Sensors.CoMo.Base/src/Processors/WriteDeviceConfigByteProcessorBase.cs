/*
 * Writes a one-byte device setting. ExecuteAsync turns the enum value into a single byte and wraps
 * it in a write request with subtype 0. It sends that request to the device-config channel and
 * waits for one notification. The callback checks that notification's header as a complete first
 * packet and stops listening. ExecuteAsync then dispatches the success action given at
 * construction and returns true.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes a one-byte device setting of the given request type and waits for the acknowledgement.
    /// </summary>
    internal abstract class WriteDeviceConfigByteProcessorBase<TInput, TListener> : CoMoProcessor<TInput, bool, TListener>
        where TInput : Enum
        where TListener : ICoMoProcessorListener
    {
        private readonly byte _requestType;
        private readonly Action<TListener> _onSuccess;

        protected WriteDeviceConfigByteProcessorBase(BluetoothTransporter transporter, byte requestType, Action<TListener> onSuccess) : base(transporter)
        {
            _requestType = requestType;
            _onSuccess = onSuccess;
        }

        protected override async Task<bool> ExecuteAsync(TInput data)
        {
            // Convert.ToInt64 reads the number behind any enum type; the byte cast keeps its low
            // eight bits, so value 3 is sent as the single byte 3.
            var sendData = CoMoRequestFactory.BuildWriteRequest(new[] { (byte)Convert.ToInt64(data) }, _requestType, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnAcknowledgementReceivedAsync, this);
            // Runs only after the acknowledgement has been received and its header checked.
            Listeners.DispatchEvents(_onSuccess);
            return true;
        }

        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] payload)
        {
            // The device answers with a single complete packet.
            HandleHeaderErrors(header, 0, true);
            // False stops listening after this one packet.
            return Task.FromResult(false);
        }
    }
}
