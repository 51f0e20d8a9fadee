/*
 * Fetches a block of simultaneous raw sensor data whose size follows from the request.
 * ExecuteAsync reads the firmware version and encodes the fetch request for that version. A
 * CoMoWriter splits the request into MTU-sized packets, which are sent from inside the
 * transporter's write action while notifications are listened for. OnDataReceivedAsync feeds each
 * payload into a ByteArrayCollector sized to the expected total and raises start, progress and end
 * events. It also checks each header against a rolling sequence number. The collected bytes land
 * in _data, which ExecuteAsync returns once listening stops.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Read simultaneous data processor.
    /// </summary>
    internal class ReadSimultaneousDataProcessor : CoMoProcessor<CoMoRawDataSimultaneousRequest, byte[], IReadSimultaneousDataListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        private byte[] _data;
        private ByteArrayCollector _collector;
        private CoMoWriter _writer;
        private int _sequenceNumber;
        private int _dataSize;

        public ReadSimultaneousDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(Transporter);
        }

        /// <summary>
        /// Executes the command async.
        /// </summary>
        /// <returns>The command async.</returns>
        /// <param name="request">Request.</param>
        protected override async Task<byte[]> ExecuteAsync(CoMoRawDataSimultaneousRequest request)
        {
            // Read on every call, because the encoded fetch request depends on the firmware
            // version.
            var firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();

            if (string.IsNullOrWhiteSpace(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // Expected byte total: it sizes the collector and is the denominator of progress
            // events.
            _dataSize = CoMoSensorUtils.GetSimultaneousRawDataSize(request);
            _collector = new ByteArrayCollector(_dataSize);
            _sequenceNumber = 0;

            var sendData = CoMoEncoder.EncodeSimultaneousDataFetchRequest(request, firmwareVersion);

            // Splits the encoded request into chunks bounded by the connection MTU.
            _writer = new CoMoWriter(sendData, Transporter.ConnectionMTU);

            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.RawAddress, async () =>
            {
                // Sends packets one after another until the writer reports the whole request as
                // sent.
                while (!_writer.IsComplete())
                {
                    await WritePacketAsync();
                }
            }, OnDataReceivedAsync, this);

            return _data;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Fires while nothing has been collected yet, which is when the first packet arrives.
            if (_collector.GetRxCount() == 0)
                Listeners.DispatchEvents(p => p.OnReadSimultaneousDataStart());

            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _data = _collector.GetData();
                Listeners.DispatchEvents(p => p.OnReadSimultaneousDataEnd(_data));
            }

            // Runs after collecting, so the completion state after this payload is passed along
            // with the expected sequence number.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Reports bytes received against the expected total, e.g. 512 of 2048.
            Listeners.DispatchEvents(p => p.OnReadSimultaneousDataProgress(_collector.GetRxCount(), _dataSize));

            // Listening continues until a header marks end of transmission, independent of whether
            // the collector is already complete.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        private async Task WritePacketAsync()
        {
            var sendData = CoMoRequestFactory.BuildSimultaneousRawDataRequest(_writer);

            await Transporter.WriteToCharacteristicAsync(Addresses.RawAddress.WriteAddress, sendData);

            // Advances the writer by the size of the chunk just sent, so its sent count grows
            // toward the total and the loop in ExecuteAsync ends.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
