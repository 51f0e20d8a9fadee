/*
 * Reads the sensor's real-time clock as an epoch timestamp. ExecuteAsync sends a read request to
 * the device configuration address and waits for a single notification. OnDataReceivedAsync
 * validates the payload length, decodes the RTC configuration and stores its epoch time in
 * _timestamp. ExecuteAsync then returns that value widened to long.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Read time processor.
    /// </summary>
    internal class ReadTimeProcessor : CoMoProcessor<object, long, ICoMoProcessorListener>
    {
        /// <summary>
        /// Written only by the callback; if the length check fails, it keeps its previous value.
        /// </summary>
        private uint _timestamp;

        public ReadTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Executes the command async.
        /// </summary>
        /// <returns>The command async.</returns>
        /// <param name="data">Data.</param>
        protected override async Task<long> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest((byte)0x05);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            // Converting uint to long, because uint does not work well with Java.
            return _timestamp;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Responses that are not exactly 12 bytes raise InvalidResponse and are not decoded.
            if (payload.Length != 12)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }
            else
            {
                // The reply is a single packet, so it is checked against sequence number 0 and
                // marked complete.
                HandleHeaderErrors(header, 0, true);

                var rtcConfig = CoMoDecoder.BuildRtcConfig(payload);
                _timestamp = rtcConfig.EpochTime;
            }

            // Returns false because only one notification is expected for this request.
            return Task.FromResult(false);
        }
    }
}
