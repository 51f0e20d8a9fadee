/*
 * Requests one trend record on demand from the trend address. Notification payloads are collected
 * up to TrendDataSize (36) bytes. Each packet's header is checked against a running sequence
 * number. Once the collector is complete, the bytes are decoded with
 * CoMoGenericDecoder.BuildTrend. Listeners get OnTrendOnDemandRead from inside the receive
 * callback. ExecuteAsync returns the stored result after the exchange ends.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    internal class ReadTrendOnDemandProcessor :
            CoMoProcessor<object, CoMoGenericTrendData, IReadTrendOnDemandListener>
    {
        private CoMoGenericTrendData _result;
        private Core.Utils.ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        protected override async Task<CoMoGenericTrendData> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildTrendOnDemandRequest();

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.TrendAddress,
                sendData,
                OnDataReceivedAsync,
                this);

            // This is null if the exchange ended before the collector filled.
            return _result;
        }

        #region Data Receive Handler
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The collector is created on the first packet received rather than in ExecuteAsync.
            // Both branches then collect the payload.
            if (_collector == null)
            {
                _collector = new Core.Utils.ByteArrayCollector(GenericSensorParameters.TrendDataSize);
                _collector.Collect(payload);
            }
            else
            {
                _collector.Collect(payload);
            }

            // Unlike the nameplate reader, headers here are checked before decoding.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            if (_collector.IsComplete())
            {
                _result = CoMoGenericDecoder.BuildTrend(_collector.GetData());

                // Listeners are notified as soon as the record decodes, before the
                // end-of-transmission header arrives.
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_result));
            }

            // Returns false on the end-of-transmission header, which ends listening.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
        #endregion
    }
}
