/*
 * Writes a pairing mode to the device config characteristic as one request and checks the single
 * reply, which must carry exactly one payload byte.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WritePairingModeProcessor : CoMoProcessor<CoMoPairingMode, bool, ICoMoProcessorListener>
    {
        /// <summary>
        /// Add logic for writing pairing mode in a CoMo Device
        /// </summary>
        public WritePairingModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoPairingMode data)
        {
            // The enum is cast to its byte value and sent through the two-argument request
            // overload together with 0x0E.
            var sendData = CoMoRequestFactory.BuildWriteRequest(0x0E, (byte)data);
            await Transporter.WriteAndListenSingleNotifyAsync(
                Addresses.DeviceConfigAddress,
                sendData,
                OnDataReceivedAsync,
                this);
            return true;
        }

        /// <summary>
        /// Executed when data is received.
        /// </summary>
        /// <param name="header">Data header.</param>
        /// <param name="payload">Received data.</param>
        /// <returns>True if successful, False otherwise.</returns>
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Any payload length other than 1 raises InvalidResponse and skips the header checks;
            // only a one-byte reply has its sequence number and end-of-transmission flag verified.
            if (payload.Length != 1)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }
            else
            {
                HandleHeaderErrors(header, 0, true);
            }
            // False is returned on every path, whether or not an error was raised.
            return Task.FromResult(false);
        }
    }
}
