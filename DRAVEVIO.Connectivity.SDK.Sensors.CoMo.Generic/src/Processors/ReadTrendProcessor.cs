/*
 * Reads the generic sensor's trend records by writing one read-trend request to the trend address
 * and then handling each notification in OnDataReceivedAsync. The leading two bytes of the first
 * packet give the record count, which sizes a byte collector, and later packets are appended to
 * it. Every accepted packet is checked against the sequence number, advances it and reports
 * progress to listeners. When the collector is full, the bytes are decoded into the list that
 * ExecuteAsync returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    internal class ReadTrendProcessor :
        CoMoProcessor<CoMoReadTrendRequest, List<CoMoGenericTrendData>, IReadTrendListener>
    {
        /// <summary>
        /// Set only when the collector completes, so if the notifications end before that,
        /// ExecuteAsync returns null.
        /// </summary>
        private List<CoMoGenericTrendData> _result;
        /// <summary>
        /// Stays null until the first packet is accepted; the handler uses the null check to tell
        /// the first packet from later ones.
        /// </summary>
        private Core.Utils.ByteArrayCollector _collector;
        /// <summary>
        /// Record count from the first packet, sent with every progress event.
        /// </summary>
        private ushort _expectedCount;
        /// <summary>
        /// Checked against each packet's header and then advanced once per handled packet.
        /// </summary>
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        protected override async Task<List<CoMoGenericTrendData>> ExecuteAsync(CoMoReadTrendRequest request)
        {
            // The timestamp is cast to uint for the request.
            var sendData = CoMoRequestFactory.BuildReadTrendDataRequest((uint)request.LastMeasurementTimestamp);

            // The handler returns false on a rejected first packet or on an end-of-transmission
            // header, and true otherwise.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.TrendAddress,
                sendData,
                OnDataReceivedAsync,
                this);

            return _result;
        }

        #region Data Receive Handler
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            if (_collector == null)
            {
                // The first packet must carry a two-byte big-endian record count followed by data;
                // two bytes or fewer is reported as an invalid value.
                if (payload.Length <= 2)
                {
                    ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, Base.Models.CoMoErrorCode.InvalidValue));
                    return Task.FromResult(false);
                }
                else
                {
                    // Bytes 0x00 0x05 give 5 records.
                    _expectedCount = payload.Take(2).ToArray().ToUShort(EndianRule.BigEndian);

                    // Total size is count times record size, e.g. 5 records need 5 * 36 = 180
                    // bytes.
                    _collector = new Core.Utils.ByteArrayCollector(_expectedCount * GenericSensorParameters.TrendDataSize);
                    // The bytes after the count are already record data.
                    _collector.Collect(payload.Skip(2).ToArray());

                    // Sent once, because later packets take the else branch.
                    Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));
                }
            }
            else
            {
                _collector.Collect(payload);
            }

            // A rejected first packet returns above, so the collector is set here.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Progress counts whole records received, e.g. 100 bytes received gives 100 / 36 = 2.
            var progress = _collector.GetRxCount() / GenericSensorParameters.TrendDataSize;

            Listeners.DispatchEvents(p => p.OnTrendProgress(progress, _expectedCount));
      
            if (_collector.IsComplete())
            {
                // Decoding runs only once every expected byte is in.
                _result = CoMoGenericDecoder.BuildMeasurements(_collector.GetData());

                Listeners.DispatchEvents(p => p.OnTrendEnd(_result));
            }

            // False once the header marks end of transmission; true waits for the next packet.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
        #endregion
    }
}
