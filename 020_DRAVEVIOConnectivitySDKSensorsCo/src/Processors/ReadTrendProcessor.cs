using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    /// <summary>
    /// Reads the trend records after the given time: a big-endian record count, then the records.
    /// </summary>
    internal class ReadTrendProcessor : CoMoProcessor<CoMoReadTrendRequest, List<CoMoPumpTrendData>, IReadTrendListener>
    {
        private List<CoMoPumpTrendData> _result;
        private ByteArrayCollector _collector;
        private int _expectedCount;
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<List<CoMoPumpTrendData>> ExecuteAsync(CoMoReadTrendRequest request)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress,
                CoMoRequestFactory.BuildReadTrendDataRequest((uint)(request?.LastMeasurementTimestamp ?? 0)), OnDataReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            if (_collector == null)
            {
                if (payload.Length < 2)
                    ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, CoMoErrorCode.InvalidValue));
                _expectedCount = payload.ToUShort(EndianRule.BigEndian);
                _collector = new ByteArrayCollector(_expectedCount * PumpSensorParameters.TrendDataSize);
                payload = payload.Skip(2).ToArray();
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));
            }
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            Listeners.DispatchEvents(p => p.OnTrendProgress(_collector.GetRxCount() / PumpSensorParameters.TrendDataSize, _expectedCount));
            if (_collector.IsComplete())
            {
                _result = CoMoPumpDecoder.BuildMeasurements(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendEnd(_result));
            }
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
