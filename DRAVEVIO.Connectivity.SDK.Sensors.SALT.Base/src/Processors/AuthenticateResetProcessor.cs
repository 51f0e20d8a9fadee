/*
 * Replaces the sensor PIN. ExecuteAsync builds a SetPin request, writes it and listens for
 * notifications until the response handler ends the listen, then notifies listeners and returns
 * true. The handler treats any command other than Ack as an invalid response and raises error
 * events through the base class.
 */
using System;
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
    internal class AuthenticateResetProcessor : SALTProcessor<string, bool, IAuthenticateResetListener>
    {
        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(string newPin)
        {   
            var setPinRequest = SALTRequestFactory.BuildPinRequest(SALTPinStatus.SetPin, newPin);
            // The listen ends as soon as OnSetPinResponseAsync returns false, which it does for
            // the first notification it receives.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, setPinRequest, OnSetPinResponseAsync, this);

            Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
            return true;
        }

        /// <summary>
        /// Returning false tells the transporter to stop listening, so the first response closes
        /// the exchange whether or not an error event was raised.
        /// </summary>
        private Task<bool> OnSetPinResponseAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;
            if (command != SALTHeaderCommand.Ack)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            return Task.FromResult(false);
        }
    }
}
