/*
 * Reads the firmware version by asking ReadVariableProcessor for the SoftwareVersion variable and
 * converting the returned hex string with SALTDecoder.HexStringToFWVersion. It then notifies
 * listeners and returns the converted string.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadFirmwareProcessor : SALTProcessor<object, string, IReadFirmwareListener>
    {
        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object _)
        {
            // Each call builds its own ReadVariableProcessor on this processor's transporter.
            ReadVariableProcessor readVariableProcessor = new ReadVariableProcessor(Transporter);
            SALTReadVariableRequest request = new SALTReadVariableRequest(Models.Enums.SALTVariableType.SoftwareVersion);
            string fwData = await readVariableProcessor.ExecuteCommandAsync(request, true);
            string fwVersion = SALTDecoder.HexStringToFWVersion(fwData);
            // Listeners receive the converted version, not the raw hex data.
            Listeners.DispatchEvents(p => p.OnFirmwareRead(fwVersion));
            return fwVersion;
        }
    }
}
