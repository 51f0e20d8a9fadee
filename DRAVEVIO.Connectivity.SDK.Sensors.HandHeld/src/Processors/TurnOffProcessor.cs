/*
 * Sends the turn-off request with subtype 0 and no payload argument. Once RequestAsync completes
 * without throwing, listeners hear OnDeviceTurnedOff and the result is true; the input is ignored.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class TurnOffProcessor : HandHeldProcessor<object, bool, ITurnOffListener>
    {
        public TurnOffProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object input)
        {
            await RequestAsync(HandHeldParameters.TurnOffType, 0);
            Listeners.DispatchEvents(p => p.OnDeviceTurnedOff());
            return true;
        }
    }
}
