using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    /// <summary>
    /// Has the sensor take one trend record now and reads it.
    /// </summary>
    internal class ReadTrendOnDemandProcessor : CoMoProcessor<object, CoMoPumpTrendData, IReadTrendOnDemandListener>
    {
        private readonly ByteArrayCollector _collector = new ByteArrayCollector(PumpSensorParameters.TrendDataSize);
        private CoMoPumpTrendData _result;
        private int _sequenceNumber;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoPumpTrendData> ExecuteAsync(object input)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, CoMoRequestFactory.BuildTrendOnDemandRequest(), OnDataReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            if (_collector.IsComplete())
            {
                _result = CoMoPumpDecoder.BuildTrend(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_result));
            }
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
