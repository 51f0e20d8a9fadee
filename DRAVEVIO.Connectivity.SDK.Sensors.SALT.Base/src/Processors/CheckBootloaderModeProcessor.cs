/*
 * Waits up to six seconds for notifications showing the sensor is in bootloader mode. After
 * resuming credit handling it only listens and writes nothing. An UpdateReady or UpdateEnd command
 * sets the result and ends the listen, and any other command keeps it going. A timeout means no
 * such command arrived; it is caught, so listeners and the caller receive false instead of an
 * exception.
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

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class CheckBootloaderModeProcessor : SALTProcessor<object, bool?, ICheckBootloaderModeListener>
    {
        /// <summary>
        /// In seconds; converted with TimeSpan.FromSeconds when the listen starts.
        /// </summary>
        private const int CheckTimeout = 6;
        /// <summary>
        /// Stays false unless a bootloader command arrives, and it is never reset, so a later run
        /// on the same instance after a true result still reports true.
        /// </summary>
        private bool _result = false;

        public CheckBootloaderModeProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool?> ExecuteAsync(object data)
        {
            await InitializeCreditHandlingAsync();

            try
            {
                await Transporter.ListenUntilCompleteAsync(Addresses.TransmitDataFullAddress, OnDataReceivedAsync, this, TimeSpan.FromSeconds(CheckTimeout));
            }
            catch (TimeoutException)
            {
                // Do nothing
            }

            Listeners.DispatchEvents(p => p.OnBootloaderModeStatusReceived(_result));
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;

            // Cancel process if data received is UpdateReady or UpdateEnd, otherwise continue to listen
            switch (command)
            {
                case SALTHeaderCommand.UpdateReady:
                case SALTHeaderCommand.UpdateEnd:
                    _result = true;
                    return Task.FromResult(false);
            }

            // True keeps the transporter listening until the timeout.
            return Task.FromResult(true);
        }
    }
}
