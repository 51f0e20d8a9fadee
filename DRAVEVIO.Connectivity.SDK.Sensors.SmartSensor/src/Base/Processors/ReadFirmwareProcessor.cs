/*
 * Reads the firmware version from a SmartSensor by sending a ReadFirmware request through
 * RequestAsync and decoding the reply into a string.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class ReadFirmwareProcessor : SmartSensorProcessor<object, string, IReadFirmwareListener>
    {
        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object input)
        {
            var result = SmartSensorDecoder.BuildFirmwareVersion(await RequestAsync(RequestType.ReadFirmware));
            // Listeners receive the decoded string before it is returned; no empty check is made
            // here, unlike in the MSR firmware reader.
            Listeners.DispatchEvents(p => p.OnFirmwareRead(result));
            return result;
        }
    }
}
