using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Reads the nameplate; a sensor without one answers NoNameplateSet, reported as an empty
    /// nameplate.
    /// </summary>
    internal class ReadNameplateProcessor : CoMoProcessor<object, CoMoMotorNameplate, IReadNameplateListener>
    {
        private readonly ByteArrayCollector _collector = new ByteArrayCollector(MotorSensorParameters.NameplateSize);
        private CoMoMotorNameplate _nameplate;
        private int _sequenceNumber;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoMotorNameplate> ExecuteAsync(object input)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress,
                CoMoRequestFactory.BuildReadRequest(MotorSensorParameters.NameplateRequestType), OnDataReceivedAsync, this);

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
                _nameplate = CoMoMotorDecoder.BuildNameplate(_collector.GetData());
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            if (errorCode != CoMoErrorCode.NoNameplateSet)
                return false;
            _nameplate = new CoMoMotorNameplate { NoNameplateSet = true };
            return true;
        }
    }
}
