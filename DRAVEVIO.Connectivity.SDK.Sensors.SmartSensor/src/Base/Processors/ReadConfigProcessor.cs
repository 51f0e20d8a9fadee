/*
 * Reads the tag configuration from a SmartSensor: RequestAsync sends a ReadConfig request and
 * awaits the reply, which SmartSensorDecoder turns into a config.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class ReadConfigProcessor : SmartSensorProcessor<object, SmartSensorTagConfig, IReadConfigListener>
    {
        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorTagConfig> ExecuteAsync(object input)
        {
            // Decoding runs before listeners are told, so listeners only ever hear about a config
            // that was decoded.
            var result = SmartSensorDecoder.BuildTagConfig(await RequestAsync(RequestType.ReadConfig));
            Listeners.DispatchEvents(p => p.OnConfigRead(result));
            return result;
        }
    }
}
