/*
 * Shared logic for reading a tag configuration of any CoMoTagConfig type. A subclass supplies the
 * expected byte size and the decoder. ExecuteAsync sends a read request to the operational config
 * address and keeps listening across several notifications. OnDataReceivedAsync appends each
 * payload to a ByteArrayCollector and decodes the bytes once the collector is complete. It then
 * checks the header and keeps listening until a header marks end of transmission. The decoded
 * config is then dispatched to listeners and returned.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal abstract class ReadConfigProcessorBase<TTagConfigType>
        :CoMoProcessor<object,TTagConfigType,IReadConfigListener<TTagConfigType>>
        where TTagConfigType: CoMoTagConfig
    {
        private TTagConfigType _sensorConfig;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        protected override async Task<TTagConfigType> ExecuteAsync(object data)
        {
            // A new collector and sequence number on each call keep chunks from an earlier read
            // out of this one.
            _collector = new ByteArrayCollector(ResolveTagConfigSize());
            _sequenceNumber = 0;
            var sendData = CoMoRequestFactory.BuildReadRequest((byte)0, (byte)0);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents((p) => p.OnConfigRead(_sensorConfig));
            return _sensorConfig;
        }


        /// <summary>
        /// Total byte count of the encoded config; the collector is complete once this many bytes
        /// have arrived.
        /// </summary>
        protected abstract int ResolveTagConfigSize();

        /// <summary>
        /// Receives all collected bytes, concatenated, once the collector is complete.
        /// </summary>
        protected abstract TTagConfigType DecodeTagConfig(byte[] data);

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete()) {
                // _sensorConfig is set only here, so it is updated only if the collected bytes
                // reach the resolved size.
                _sensorConfig = DecodeTagConfig(_collector.GetData());
            }

            // Runs after collecting, so the completion flag passed in already includes this
            // payload.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber.IncrementSequenceNumber();
            // Keeps listening while the header is not end-of-transmission.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        public ReadConfigProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
        }
    }
}
