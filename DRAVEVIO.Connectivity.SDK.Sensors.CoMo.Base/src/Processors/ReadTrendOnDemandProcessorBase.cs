/*
 * Asks the sensor for one trend record on demand and reads it back from the trend channel. The
 * callback collects payloads into a collector sized to one record and checks each header against a
 * running sequence number. When the record is complete, the callback decodes it and sends it to
 * OnTrendOnDemandRead. ExecuteAsync returns the decoded record after the transporter stops
 * listening. The input object is ignored.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Has the sensor take one trend record now and reads it.
    /// </summary>
    internal abstract class ReadTrendOnDemandProcessorBase<TTrend> : CoMoProcessor<object, TTrend, IReadTrendOnDemandListener<TTrend>>
    {
        private readonly ByteArrayCollector _collector;
        private readonly Func<byte[], TTrend> _decodeTrend;
        /// <summary>
        /// Stays at default(TTrend) unless a full record arrives.
        /// </summary>
        private TTrend _result;
        private int _sequenceNumber;

        protected ReadTrendOnDemandProcessorBase(BluetoothTransporter transporter, int trendDataSize, Func<byte[], TTrend> decodeTrend) : base(transporter)
        {
            _collector = new ByteArrayCollector(trendDataSize);
            _decodeTrend = decodeTrend;
        }

        protected override async Task<TTrend> ExecuteAsync(object input)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, CoMoRequestFactory.BuildTrendOnDemandRequest(), OnDataReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            // The counter is passed by ref, so the field itself advances and the next packet is
            // checked against the next number.
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            // Here the header is checked before decoding, so the record is decoded only from a
            // packet whose header has been checked.
            if (_collector.IsComplete())
            {
                _result = _decodeTrend(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_result));
            }
            // Returning true keeps listening; the end-of-transmission header stops the loop.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
