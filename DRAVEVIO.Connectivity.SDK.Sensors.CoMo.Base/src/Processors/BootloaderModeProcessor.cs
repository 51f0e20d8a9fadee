/*
 * Sends the bootloader request to the write side of the device configuration channel and returns
 * true once the write completes, without listening for any notification.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Restarts the device into its bootloader; like a reboot, nothing answers.
    /// </summary>
    internal class BootloaderModeProcessor : CoMoProcessor<object, bool, ICoMoProcessorListener>
    {
        public BootloaderModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            // The request carries only the type and subtype 0, with no payload.
            var sendData = CoMoRequestFactory.BuildWriteRequest(RequestType.Bootloader, 0);
            // Nothing is awaited after the write, so a completed write is the only success signal,
            // and any later device-side failure goes unseen here.
            await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, sendData);
            return true;
        }
    }
}
