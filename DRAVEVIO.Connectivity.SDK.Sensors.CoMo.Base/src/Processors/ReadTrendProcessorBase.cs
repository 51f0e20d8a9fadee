/*
 * Reads every trend record newer than a given timestamp from the trend channel. The first
 * notification starts with a two-byte big-endian record count, and that count sets the collector
 * size to count times record size. The rest of that payload and all later payloads go into the
 * collector, with progress reported in whole records. When the collector is full, the data is cut
 * into fixed-size slices and each slice is decoded into a list. A null collector is what marks the
 * first packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Reads the trend records after the given time: a big-endian record count, then the records
    /// of the device's record size.
    /// </summary>
    internal abstract class ReadTrendProcessorBase<TTrend> : CoMoProcessor<CoMoReadTrendRequest, List<TTrend>, IReadTrendListener<TTrend>>
    {
        private readonly int _trendDataSize;
        private readonly Func<byte[], TTrend> _decodeTrend;
        private List<TTrend> _result;
        /// <summary>
        /// Stays null until the first packet is parsed; once it exists, the record count has
        /// already been read.
        /// </summary>
        private ByteArrayCollector _collector;
        private int _expectedCount;
        private int _sequenceNumber;

        protected ReadTrendProcessorBase(BluetoothTransporter transporter, int trendDataSize, Func<byte[], TTrend> decodeTrend) : base(transporter)
        {
            _trendDataSize = trendDataSize;
            _decodeTrend = decodeTrend;
        }

        protected override async Task<List<TTrend>> ExecuteAsync(CoMoReadTrendRequest request)
        {
            // A null request or timestamp asks for records after time 0; the value is sent as a
            // uint.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress,
                CoMoRequestFactory.BuildReadTrendDataRequest((uint)(request?.LastMeasurementTimestamp ?? 0)), OnDataReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            if (_collector == null)
            {
                // Fewer than two bytes cannot hold the record count, so an InvalidValue response
                // error is raised.
                if (payload.Length < 2)
                    ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, CoMoErrorCode.InvalidValue));
                // Example: a payload starting 0x00 0x03 gives a count of 3; with a 20-byte record
                // the collector then expects 60 bytes.
                _expectedCount = payload.ToUShort(EndianRule.BigEndian);
                _collector = new ByteArrayCollector(_expectedCount * _trendDataSize);
                // Drops the two count bytes so that only record bytes reach the collector.
                payload = payload.Skip(2).ToArray();
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));
            }
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            // Progress counts whole records: with 20-byte records, 45 received bytes report 2 of
            // 3.
            Listeners.DispatchEvents(p => p.OnTrendProgress(_collector.GetRxCount() / _trendDataSize, _expectedCount));
            if (_collector.IsComplete())
            {
                var data = _collector.GetData();
                // Record i is bytes i*size up to (i+1)*size; with 20-byte records, i = 1 takes
                // bytes 20 to 39.
                _result = Enumerable.Range(0, data.Length / _trendDataSize)
                    .Select(i => _decodeTrend(data.Skip(i * _trendDataSize).Take(_trendDataSize).ToArray()))
                    .ToList();
                Listeners.DispatchEvents(p => p.OnTrendEnd(_result));
            }
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
