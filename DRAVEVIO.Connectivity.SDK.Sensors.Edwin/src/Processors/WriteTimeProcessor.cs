/*
 * Encodes the given Unix seconds with EdwinEncoder, writes them to the sensor's time
 * characteristic, then notifies each listener.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Sets the sensor's clock; the input is the Unix time in seconds.
    /// </summary>
    internal class WriteTimeProcessor : EdwinProcessor<long, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long epochSeconds)
        {
            // Listeners hear of the new time only after this write completes; if it throws,
            // OnTimeWritten is not dispatched.
            await Transporter.WriteToCharacteristicAsync(Characteristics.Time, EdwinEncoder.EncodeTime(epochSeconds));
            Listeners.DispatchEvents(p => p.OnTimeWritten());
            // A failure comes out as the write's exception, so a returned value is true.
            return true;
        }
    }
}
