using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads the measurement schedule with the given id.
    /// </summary>
    internal class ReadMOScheduleProcessor : CoMoProcessor<byte, CoMoOGMOSchedule, IReadMOScheduleListener>
    {
        private ByteArrayCollector _collector;
        private CoMoOGMOSchedule _result;
        private int _sequenceNumber;

        public ReadMOScheduleProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoOGMOSchedule> ExecuteAsync(byte data)
        {
            _collector = new ByteArrayCollector(CoMoOGParameters.MOScheduleSize);
            var sendData = CoMoRequestFactory.BuildReadRequest(CoMoOGParameters.MOScheduleRequest, data);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => { p.OndMOScheduleReadSuccess(_result); p.OnResult(true); });
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
                _result = CoMoOGDecoder.BuildMOSchedule(_collector.GetData());

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber.IncrementSequenceNumber();
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
