/*
 * Reads a sensor self-test result over Bluetooth and can first start a new test. ExecuteAsync
 * takes the firmware version from the request, or reads it with a nested processor. It rejects
 * versions below 5.3.0, then either sends a reset-operation command and polls for the result, or
 * reads the result once. Each read sends an init request, then a get request whose notifications
 * fill a byte collector until it is complete and can be decoded. Listeners then receive
 * OnSelfTestComplete with the decoded result, which stays null if no complete payload arrived.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadSelfTestProcessor : CoMoProcessor<CoMoSelfTestRequest, CoMoSelfTest, IReadSelfTestListener>
    {
        /// <summary>
        /// Polling budget for a new test: up to 10 reads, each preceded by a 5-second wait, so
        /// about 50 seconds of delay at most.
        /// </summary>
        private const int MaxReadTryCount = 10;
        private const int ReadIntervalInSeconds = 5;

        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        private CoMoSelfTest _selftest;
        private ByteArrayCollector _collector;
        private string _firmwareVersion;
        private int _sequenceNumber;

        /// <summary>
        /// Set before polling and cleared by the first self-test data notification, which ends the
        /// polling loop early.
        /// </summary>
        private bool _waitingForRead;
        private int _readTryCount;
        /// <summary>
        /// Kept so HandleResponseError retries Busy responses only while polling a freshly started
        /// test.
        /// </summary>
        private bool _isNewTestRequested;

        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<CoMoSelfTest> ExecuteAsync(CoMoSelfTestRequest request)
        {
            // A null request or a blank version triggers a firmware read from the sensor.
            _firmwareVersion = string.IsNullOrWhiteSpace(request?.FirmwareVersion) ? await _readFirmwareProcessor.ExecuteCommandAsync() : request.FirmwareVersion;
            if (string.IsNullOrWhiteSpace(_firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead, CoMoErrorCode.Unknown));
                return _selftest;
            }

            if (_firmwareVersion.ToVersion() < "5.3.0".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported, CoMoErrorCode.Unknown));
                return _selftest;
            }

            // OnSelfTestDataReceivedAsync checks IsComplete on this collector to decide when to
            // decode.
            _collector = new ByteArrayCollector(164);
            _isNewTestRequested = request?.NewTest ?? false;
            if (request?.NewTest ?? false)
            {
                var sendDataBasic = CoMoRequestFactory.BuildWriteRequest(new byte[] { }, (byte)7, (byte)Operation.Reset);
                await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendDataBasic,
                    OnAcknowledgementReceivedAsync, this);

                _waitingForRead = true;
                // The wait comes before each read to give the sensor time to run the test; reading
                // stops once any data notification has arrived.
                for (_readTryCount = 1; _readTryCount <= MaxReadTryCount; _readTryCount++)
                {
                    await Task.Delay(TimeSpan.FromSeconds(ReadIntervalInSeconds));
                    await ReadSelfTestAsync();
                    if (!_waitingForRead)
                    {
                        break;
                    }
                }
            }
            else
            {
                await ReadSelfTestAsync();
            }

            Listeners.DispatchEvents(p => p.OnSelfTestComplete(_selftest));
            return _selftest;
        }

        /// <summary>
        /// On try 9, Busy returns true because 9 &lt; 10; on try 10 it returns false. A plain read
        /// never retries.
        /// </summary>
        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            // Retry if sensor is busy, until max try count is reached.
            return errorCode == CoMoErrorCode.Busy && _readTryCount < MaxReadTryCount && _isNewTestRequested;
        }

        private async Task ReadSelfTestAsync()
        {
            var initRequest = CoMoRequestFactory.BuildReadRequest((byte)7, (byte)Operation.SelfTestInit);
            // From firmware 5.3.1 the init command is acknowledged, so the code waits for that
            // notification; older firmware only gets a plain write.
            if (_firmwareVersion.ToVersion() >= "5.3.1".ToVersion())
            {
                await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, initRequest,
                    OnAcknowledgementReceivedAsync, this);
            }
            else
            {
                await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, initRequest);
            }

            var readRequest = CoMoRequestFactory.BuildReadRequest((byte)7, (byte)Operation.SelfTestGet);
            // Each get-response stream is checked from sequence 0, so the counter restarts on
            // every read.
            _sequenceNumber = 0;
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.DeviceConfigAddress, readRequest,
                OnSelfTestDataReceivedAsync, this);
        }

        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] data)
        {
            // An acknowledgement is a single packet, so it is checked as sequence 0 and as the
            // last packet.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(true);
        }

        private Task<bool> OnSelfTestDataReceivedAsync(byte[] header, byte[] data)
        {
            _waitingForRead = false;
            _collector?.Collect(data.ToArray());
            // Checks this packet's header against the expected sequence number and whether the
            // payload is now complete.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            if (_collector.IsComplete())
            {
                _selftest = CoMoDecoder.BuildSelfTest(_collector.GetData());
                // Returning false stops listening for notifications; returning true keeps the
                // stream going.
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
