/*
 * Requests the pump sensor's trend records newer than a Unix time in seconds, sent as four bytes.
 * While packets arrive, a callback reads the uint16 record count once two bytes are in and reports
 * the start and the progress through the optional delegates. The finished answer, less its count,
 * is cut into 86-byte records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// Reads the trend records after a time: the answer starts with their count (uint16), then
    /// the records, over as many packets as needed.
    /// </summary>
    internal class ReadTrendProcessor : SmartSensorProcessor<int, List<PumpSensorTrend>, ISmartSensorProcessorListener>
    {
        private const int CountSize = 2;
        private readonly Action<int> _onStart;
        private readonly Action<int, int> _onProgress;

        public ReadTrendProcessor(BluetoothTransporter transporter, Action<int> onStart = null, Action<int, int> onProgress = null) : base(transporter)
        {
            _onStart = onStart;
            _onProgress = onProgress;
        }

        protected override async Task<List<PumpSensorTrend>> ExecuteAsync(int lastMeasurementUnixTimeSeconds)
        {
            // -1 means the count has not been read yet, so it is read and _onStart fires only
            // once.
            var count = -1;
            var received = 0;
            var data = await RequestAsync(RequestType.ReadTrend, BitConverter.GetBytes(lastMeasurementUnixTimeSeconds), collected =>
            {
                if (count < 0 && collected.Length >= CountSize)
                {
                    count = BitConverter.ToUInt16(collected, 0);
                    _onStart?.Invoke(count);
                }
                // Whole records received so far: 2 + 200 bytes give 198 / 86 = 2. A single byte
                // gives -1 / 86, which truncates to 0.
                var records = (collected.Length - CountSize) / PumpSensorDecoder.TrendRecordSize;
                // Progress fires only when the record count grows, with the index of the last
                // complete record from 0: two records report 1.
                if (records > received)
                    _onProgress?.Invoke(records - 1, count);
                received = records;
            });
            // Drops the count; BuildTrends reads only whole records, so trailing bytes short of 86
            // are ignored.
            return PumpSensorDecoder.BuildTrends(data.Skip(CountSize).ToArray());
        }
    }
}
