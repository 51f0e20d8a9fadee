/*
 * Gives WriteProcessorBase the WriteTime request type, the payload encoding and the success
 * callback for setting a SmartSensor's clock.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class WriteTimeProcessor : WriteProcessorBase<long, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.WriteTime)
        {
        }

        /// <summary>
        /// Yields eight bytes in machine order, which is little-endian on common platforms. For
        /// example, 1000 ms encodes as E8 03 00 00 00 00 00 00.
        /// </summary>
        protected override byte[] Encode(long input) => BitConverter.GetBytes(input);

        protected override void OnWritten(IWriteTimeListener listener) => listener.OnTimeWriteSuccess();
    }
}
