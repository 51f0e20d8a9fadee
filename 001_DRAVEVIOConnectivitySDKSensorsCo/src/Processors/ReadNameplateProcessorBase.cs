using System;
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
    /// Reads the nameplate; a sensor without one answers NoNameplateSet, reported as an empty
    /// nameplate.
    /// </summary>
    internal abstract class ReadNameplateProcessorBase<TInput, TNameplate> : CoMoProcessor<TInput, TNameplate, IReadNameplateListener<TNameplate>>
        where TNameplate : CoMoNameplateBase, new()
    {
        private readonly byte _requestType;
        private readonly ByteArrayCollector _collector;
        private readonly Func<byte[], TNameplate> _decodeNameplate;
        private TNameplate _nameplate;
        private int _sequenceNumber;

        protected ReadNameplateProcessorBase(BluetoothTransporter transporter, byte requestType, int nameplateSize, Func<byte[], TNameplate> decodeNameplate) : base(transporter)
        {
            _requestType = requestType;
            _collector = new ByteArrayCollector(nameplateSize);
            _decodeNameplate = decodeNameplate;
        }

        protected override async Task<TNameplate> ExecuteAsync(TInput input)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress,
                CoMoRequestFactory.BuildReadRequest(_requestType), OnDataReceivedAsync, this);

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
                _nameplate = _decodeNameplate(_collector.GetData());
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            if (errorCode != CoMoErrorCode.NoNameplateSet)
                return false;
            _nameplate = new TNameplate { NoNameplateSet = true };
            return true;
        }
    }
}
