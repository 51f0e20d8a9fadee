/*
 * Reads a pump sensor's nameplate with a single ReadNameplate request and decodes the answer's
 * payload into a PumpSensorNameplate.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// Reads the nameplate; a sensor without one answers NoNameplateSet.
    /// </summary>
    internal class ReadNameplateProcessor : SmartSensorProcessor<object, PumpSensorNameplate, ISmartSensorProcessorListener>
    {
        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<PumpSensorNameplate> ExecuteAsync(object input)
        {
            // BuildNameplate throws a SensorErrorException with InvalidResponse when the first
            // byte is not the Pump nameplate type, and with CrcMismatch when the closing CRC-16
            // does not match the bytes before it.
            return PumpSensorDecoder.BuildNameplate(await RequestAsync(RequestType.ReadNameplate));
        }
    }
}
