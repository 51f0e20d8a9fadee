/*
 * Asks a SmartSensor for its battery reading with a ReadBattery request that has no payload.
 * BuildBatteryVoltage turns the joined answer payload into a float.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// Uses the base listener type, and no success callback is dispatched.
    /// </summary>
    internal class ReadBatteryProcessor : SmartSensorProcessor<object, float, ISmartSensorProcessorListener>
    {
        public ReadBatteryProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<float> ExecuteAsync(object input)
        {
            return SmartSensorDecoder.BuildBatteryVoltage(await RequestAsync(RequestType.ReadBattery));
        }
    }
}
