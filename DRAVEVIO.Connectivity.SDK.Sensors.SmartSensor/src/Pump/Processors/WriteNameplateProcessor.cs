/*
 * Writes a pump nameplate through WriteProcessorBase, given the WriteNameplate request type and
 * the bytes Encode builds.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class WriteNameplateProcessor : WriteProcessorBase<PumpSensorNameplate, ISmartSensorProcessorListener>
    {
        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.WriteNameplate)
        {
        }

        /// <summary>
        /// The block is the Pump nameplate type and the fields in the order BuildNameplate reads
        /// them, closed by their CRC-16.
        /// </summary>
        protected override byte[] Encode(PumpSensorNameplate input) => PumpSensorDecoder.EncodeNameplate(input);

        /// <summary>
        /// Left empty, so the listener gets no call after the write.
        /// </summary>
        protected override void OnWritten(ISmartSensorProcessorListener listener)
        {
        }
    }
}
