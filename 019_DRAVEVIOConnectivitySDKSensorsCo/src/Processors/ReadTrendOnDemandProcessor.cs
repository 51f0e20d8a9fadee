using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Has the sensor take one trend record now and reads it.
    /// </summary>
    internal class ReadTrendOnDemandProcessor : CoMoProcessor<object, CoMoMotorTrendData, IReadTrendOnDemandListener>
    {
        private readonly ByteArrayCollector _collector = new ByteArrayCollector(MotorSensorParameters.TrendDataSize);
        private CoMoMotorTrendData _result;
        private int _sequenceNumber;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoMotorTrendData> ExecuteAsync(object input)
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
                _result = CoMoMotorDecoder.BuildTrend(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_result));
            }
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
