/*
 * Writes a time zone value to a SmartSensor as a SetTimeZone request and reports success through
 * OnWritten.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class SetTimeZoneProcessor : WriteProcessorBase<int, ISetTimeZoneListener>
    {
        public SetTimeZoneProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.SetTimeZone)
        {
        }

        /// <summary>
        /// BitConverter gives four bytes in the machine's byte order, which is little-endian on
        /// common platforms; for example, 60 becomes 3C 00 00 00.
        /// </summary>
        protected override byte[] Encode(int input) => BitConverter.GetBytes(input);

        protected override void OnWritten(ISetTimeZoneListener listener) => listener.OnTimeZoneSet();
    }
}
