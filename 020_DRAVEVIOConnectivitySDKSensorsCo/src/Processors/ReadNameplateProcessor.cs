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
    /// Reads the nameplate; a sensor without one answers NoNameplateSet, reported as an empty
    /// nameplate.
    /// </summary>
    internal class ReadNameplateProcessor : CoMoProcessor<CoMoPumpNameplateReadRequest, CoMoPumpNameplate, IReadNameplateListener>
    {
        private readonly ByteArrayCollector _collector = new ByteArrayCollector(PumpSensorParameters.NameplateSize);
        private CoMoPumpNameplate _nameplate;
        private int _sequenceNumber;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoPumpNameplate> ExecuteAsync(CoMoPumpNameplateReadRequest request)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress,
                CoMoRequestFactory.BuildReadRequest(PumpSensorParameters.NameplateRequestType), OnDataReceivedAsync, this);

            if (_nameplate?.NoNameplateSet == true)
                Listeners.DispatchEvents(p => p.OnNoNameplateSet(_nameplate));
            else if (_nameplate != null)
                Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
            return _nameplate;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
                _nameplate = CoMoPumpDecoder.BuildNameplate(_collector.GetData());
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            if (errorCode != CoMoErrorCode.NoNameplateSet)
                return false;
            _nameplate = new CoMoPumpNameplate { NoNameplateSet = true };
            return true;
        }
    }
}
