/*
 * Converts the given time to Unix seconds, sends them as four bytes through RequestAsync, then
 * raises OnWriteRTCSuccess and returns true.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    /// <summary>
    /// Sets the device clock to the given time, as Unix seconds.
    /// </summary>
    internal class WriteRTCProcessor : HandHeldProcessor<DateTime, bool, IWriteRTCListener>
    {
        public WriteRTCProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(DateTime time)
        {
            // SpecifyKind relabels the value as UTC without shifting it, so a local 12:00 goes out
            // as 12:00 UTC; a time 100 seconds after the Unix epoch gives 100. GetBytes on the
            // uint yields four bytes in the machine's byte order.
            var seconds = (uint)new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Utc)).ToUnixTimeSeconds();
            await RequestAsync(HandHeldParameters.RtcType, 0, BitConverter.GetBytes(seconds));
            Listeners.DispatchEvents(p => p.OnWriteRTCSuccess());
            return true;
        }
    }
}
