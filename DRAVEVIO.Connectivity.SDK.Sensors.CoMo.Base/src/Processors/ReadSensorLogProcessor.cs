/*
 * Reads the sensor's firmware log over Bluetooth, gated on the firmware version. ExecuteAsync
 * takes the supplied version or reads one through ReadFirmwareProcessor. For versions at or above
 * 5.6.6 it sends a read request and listens to notifications until the transfer ends.
 * OnDataReceivedAsync buffers each payload and tracks the expected sequence number. When the
 * end-of-transmission header arrives, it decodes the joined bytes into _result, which ExecuteAsync
 * dispatches to listeners and returns. The buffer and counter are reset per call, so concurrent
 * calls on one instance would share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Retrieve device log entries.
    ///
    /// If no version is provided, will obstain the firmware version before requesting the device log.
    /// Data is only received if the firmware is at least version 5.6.6.
    /// </summary>
    internal class ReadSensorLogProcessor : CoMoProcessor<string, List<CoMoFirmwareLogEntry>, IReadSensorLogListener>
    {
        /// <summary>
        /// Payload chunks in arrival order, flattened only once the final packet arrives.
        /// </summary>
        private readonly List<byte[]> _receivedData;
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private List<CoMoFirmwareLogEntry> _result;
        /// <summary>
        /// Expected sequence number of the next packet, cycling 0, 1, 2, 3, 0.
        /// </summary>
        private int _sequenceNumber;
        private string _firmwareVersion;

        public ReadSensorLogProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _receivedData = new List<byte[]>();
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<CoMoFirmwareLogEntry>> ExecuteAsync(string firmwareVersion)
        {
            // If the version is not provided, we need to request the firmware version first.
            // The firmware version will be used to determine the support of the device log.
            _firmwareVersion = string.IsNullOrWhiteSpace(firmwareVersion) ? await _readFirmwareProcessor.ExecuteCommandAsync() : firmwareVersion;

            // Checked after the fallback read, so it also covers a firmware read that came back
            // empty.
            if (string.IsNullOrWhiteSpace(_firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            if (StringUtils.ToVersion(_firmwareVersion) >= StringUtils.ToVersion("5.6.6"))
            {
                var sendData = CoMoRequestFactory.BuildReadRequest((byte)11);

                // Reset so chunks and sequence tracking from an earlier call do not carry into
                // this one.
                _receivedData.Clear();
                _sequenceNumber = 0;

                await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

                Listeners.DispatchEvents(d => d.OnReadSensorLogsComplete(_result));

                return _result;
            }

            ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));

            return null;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, _sequenceNumber);

            // Wraps modulo 4: after a packet checked against 3, the next one is checked against 0.
            _sequenceNumber = (_sequenceNumber + 1) % 4;

            _receivedData.Add(payload);

            var completed = CoMoDecoder.IsEot(header);

            if (completed)
            {
                // SelectMany joins the chunks in order, e.g. payloads of 16 and 4 bytes become one
                // 20-byte array before decoding.
                _result = CoMoDecoder.BuildFirmwareLog(_receivedData.SelectMany(a => a).ToArray());
            }

            // True while more packets are expected, false once the end-of-transmission header is
            // seen.
            return Task.FromResult(!completed);
        }
    }
}
