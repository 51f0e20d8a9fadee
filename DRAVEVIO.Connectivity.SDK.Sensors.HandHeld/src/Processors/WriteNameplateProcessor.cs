/*
 * Encodes the nameplate, cuts it into chunks fitting the connection MTU, writes each as a
 * nameplate frame, then reports success to listeners after the device's answer.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    /// <summary>
    /// Writes the nameplate in frames that fit the MTU; the device answers the last one.
    /// </summary>
    internal class WriteNameplateProcessor : HandHeldProcessor<HandHeldNameplate, bool, IWriteNameplateListener>
    {
        private const int FrameOverhead = 5;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(HandHeldNameplate nameplate)
        {
            var data = HandHeldCodec.EncodeNameplate(nameplate);
            // Payload room per frame; e.g. an MTU of 23 leaves 18, so 22 bytes go out at offsets 0
            // and 18 as chunks of 18 and 4.
            var size = Transporter.ConnectionMTU - FrameOverhead;
            await ListenAsync(async () =>
            {
                for (var offset = 0; offset < data.Length; offset += size)
                {
                    // The chunk index goes in as the sequence; the end flag is set only on the
                    // chunk reaching the data's end.
                    await WriteAsync(HandHeldRequestFactory.Build(HandHeldParameters.NameplateType, 0, true,
                        data.Skip(offset).Take(size).ToArray(), offset / size, offset + size >= data.Length));
                }
            }, (header, subType, payload) => false);
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return true;
        }
    }
}
