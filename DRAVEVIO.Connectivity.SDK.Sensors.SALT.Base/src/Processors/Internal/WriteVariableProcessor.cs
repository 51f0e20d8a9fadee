/*
 * Writes one sensor variable by sending a set-data request built from the write request and
 * listening on the full transmit characteristic until the handler ends the exchange. The handler
 * expects an Ack and raises an invalid-response error for any other frame.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal
{
    internal class WriteVariableProcessor : SALTProcessor<SALTWriteVariableRequest, bool, ISALTProcessorListener>
    {
        public WriteVariableProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SALTWriteVariableRequest request)
        {
            byte[] dataToWrite = Utils.SALTRequestFactory.BuildWriteVariableRequest(SALTHeaderCommand.SetData, request);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnWriteVariableResponseAsync, this);

            // Returns true even when the reply was not an Ack; a failure shows only through error
            // events.
            return true;
        }

        private Task<bool> OnWriteVariableResponseAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;

            if (command != SALTHeaderCommand.Ack)
                ThrowErrorEvents(new Models.SALTError(Models.Enums.SALTErrorType.InvalidResponse));

            // Returns false for every frame, so listening ends after the first complete reply.
            return Task.FromResult(false);
        }
    }
}
