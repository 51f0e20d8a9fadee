/*
 * Requests the nameplate with a read request (third argument false to Build), gathers the answer
 * frames through CollectRecord into one record of NameplateSize bytes, decodes it and passes the
 * result to listeners.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class ReadNameplateProcessor : HandHeldProcessor<object, HandHeldNameplate, IReadNameplateListener>
    {
        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<HandHeldNameplate> ExecuteAsync(object input)
        {
            HandHeldNameplate nameplate = null;
            await ListenAsync(() => WriteAsync(HandHeldRequestFactory.Build(HandHeldParameters.NameplateType, 0, false)), (header, subType, payload) =>
            {
                var record = CollectRecord(header, payload, HandHeldParameters.NameplateSize);
                if (record != null)
                    nameplate = HandHeldCodec.DecodeNameplate(record);
                // Returning true while the record is short keeps listening; for example, frames of
                // 18 and 4 bytes give null and then the 22-byte record, so the second frame ends
                // it.
                return record == null;
            });
            Listeners.DispatchEvents(p => p.OnNameplateRead(nameplate));
            return nameplate;
        }
    }
}
