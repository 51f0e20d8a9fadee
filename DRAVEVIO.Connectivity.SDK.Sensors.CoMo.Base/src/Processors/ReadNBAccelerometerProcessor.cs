/*
 * Reads one raw buffer of the narrow-band accelerometer. ExecuteAsync sizes a collector from the
 * request, resets the shared per-read fields and sends the encoded request to the raw channel. The
 * transporter then passes each notification to OnDataReceivedAsync until that callback returns
 * false. The callback gathers payloads, checks each header against a running sequence number, and
 * reports start, progress and end to the listeners. Because the fields are shared between the two
 * methods and reset at the start of every call, one instance serves one read at a time.
 */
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
    /// Reads a raw data buffer of the narrow-band (second) accelerometer.
    /// </summary>
    internal class ReadNBAccelerometerProcessor : CoMoProcessor<CoMoRawDataAccRequest, byte[], IReadNBAccelerometerDataListener>
    {
        /// <summary>
        /// Set only when the collector reports a full buffer; ExecuteAsync returns this field after
        /// the listening loop ends.
        /// </summary>
        private byte[] _data;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;
        private int _dataSize;

        public ReadNBAccelerometerProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<byte[]> ExecuteAsync(CoMoRawDataAccRequest request)
        {
            _dataSize = CoMoSensorUtils.GetAccelerometerRawDataSize(request);
            _collector = new ByteArrayCollector(_dataSize);
            // The header check compares against this counter, so each read must start again from
            // zero.
            _sequenceNumber = 0;

            var sendData = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.EncodeAccelerometerRequest(request), RequestType.NBAccelerometer, 0);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.RawAddress, sendData, OnDataReceivedAsync, this);
            return _data;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // An empty collector means this is the first packet, so the start event fires once per
            // read, before any bytes are counted.
            if (_collector.GetRxCount() == 0)
                Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataStart());

            _collector.Collect(payload);
            if (_collector.IsComplete())
            {
                _data = _collector.GetData();
                Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataEnd(_data));
            }

            // Passes the expected sequence number and whether the buffer is now complete, so the
            // header can be judged against this packet's position.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber.IncrementSequenceNumber();
            Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataProgress(_collector.GetRxCount(), _dataSize));

            // Returning true keeps the transporter listening; the end-of-transmission header makes
            // it false and ends the read.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
