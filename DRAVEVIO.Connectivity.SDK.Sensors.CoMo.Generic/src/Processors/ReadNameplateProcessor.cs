/*
 * Reads the nameplate from the operational config address. A read request is sent, and each
 * notification payload is collected until NameplateSize bytes arrive. The bytes are then decoded
 * into a CoMoGenericNameplate. Listening continues until a header marks end of transmission. If
 * the NoNameplateSet error code reaches HandleResponseError, a flag is set. ExecuteAsync then
 * returns a nameplate marked NoNameplateSet and raises OnNoNameplateSet instead of
 * OnNameplateRead.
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
    internal class ReadNameplateProcessor :
            CoMoProcessor<object, CoMoGenericNameplate, IReadNameplateListener>
    {
        private bool _noNameplateSet;
        private CoMoGenericNameplate _nameplate;
        private Core.Utils.ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        protected override async Task<CoMoGenericNameplate> ExecuteAsync(object data)
        {
            // The collector and sequence number are rebuilt on every call, so a new read does not
            // append to bytes from an earlier one.
            _collector = new Core.Utils.ByteArrayCollector(GenericSensorParameters.NameplateSize);
            _sequenceNumber = 0;
            var sendData = CoMoRequestFactory.BuildReadRequest(1, 0, null);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.OperationalConfigAddress,
                sendData,
                OnResponseAsync,
                this);

            // This flag is set only from HandleResponseError during the exchange above.
            if (_noNameplateSet)
            {
                _nameplate = new CoMoGenericNameplate()
                {
                    NoNameplateSet = true,
                };

                Listeners.DispatchEvents(p => p.OnNoNameplateSet());
            }
            else
            {
                // If the exchange ended before the collector filled, _nameplate is null. No event
                // is raised and null is returned.
                if (_nameplate != null)
                {
                    Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
                }
            }

            return _nameplate;
        }

        #region Helper Methods
        private Task<bool> OnResponseAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
            {
                // Decoding happens before HandleHeaderErrors, so the last packet's bytes are
                // decoded even if its header is then checked.
                _nameplate = CoMoGenericDecoder.BuildNameplate(_collector.GetData());
            }

            // The expected sequence number and completion state are passed in so header checks can
            // compare them with the packet.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Returns true while more packets are expected and false on the end-of-transmission
            // header.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        protected override bool HandleResponseError(Base.Models.CoMoErrorCode errorCode)
        {
            // Only NoNameplateSet is claimed here, by returning true. Every other code returns
            // false.
            if (errorCode == Base.Models.CoMoErrorCode.NoNameplateSet)
            {
                _noNameplateSet = true;

                return true;
            }

            return false;
        }
        #endregion
    }
}
