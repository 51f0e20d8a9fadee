/*
 * Encodes a nameplate and writes it to the nameplate characteristic, then notifies listeners and
 * returns true.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class WriteNameplateProcessor : EdwinProcessor<EdwinNameplate, bool, IWriteNameplateListener>
    {
        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(EdwinNameplate nameplate)
        {
            // The whole record is written, so any field not meant to change must hold the value
            // last read, as a mode change does.
            await Transporter.WriteToCharacteristicAsync(Characteristics.Nameplate, EdwinEncoder.EncodeNameplate(nameplate));
            Listeners.DispatchEvents(p => p.OnNameplateWritten());
            // If the awaited write throws, the exception propagates, so neither this result nor
            // the event is produced.
            return true;
        }
    }
}
