/*
 * Switches a SALT sensor on or off by writing a command frame with an empty payload to the
 * transmit characteristic and checking the notification that answers it.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    /// <summary>
    /// Sends On or Off; the sensor confirms with an Ack. The result tells that the command was
    /// confirmed, the listener gets the new state.
    /// </summary>
    internal class TurnOnOffProcessor : SALTProcessor<bool, bool, ITurnOnOffListener>
    {
        public TurnOnOffProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(bool turnOn)
        {
            // The command byte alone carries the choice: true maps to On and false to Off, with no
            // payload.
            var request = SALTRequestFactory.BuildEmptyRequest(turnOn ? SALTHeaderCommand.On : SALTHeaderCommand.Off);
            // Writing and waiting for the reply happen in one call; the listener is notified only
            // after that call returns.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, request, OnResponseAsync, this);
            // The listener receives the requested state, taken from the input and not from the
            // reply.
            Listeners.DispatchEvents(p => p.OnTurnedOnOff(turnOn));
            return true;
        }

        private Task<bool> OnResponseAsync(byte byteCommand, byte[] rawData)
        {
            // Any reply command other than Ack is reported as InvalidResponse; the raw payload is
            // not inspected.
            if ((SALTHeaderCommand)byteCommand != SALTHeaderCommand.Ack)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            return Task.FromResult(false);
        }
    }
}
