/*
 * Writes a tag configuration to the sensor. It plugs the WriteConfig request type, the tag-config
 * encoder and the config-written callback into the shared write flow, which only waits for an
 * acknowledgement.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class WriteConfigProcessor : WriteProcessorBase<SmartSensorTagConfig, IWriteConfigListener>
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.WriteConfig)
        {
        }

        protected override byte[] Encode(SmartSensorTagConfig input) => SmartSensorEncoder.EncodeTagConfig(input);

        /// <summary>
        /// Called once for each listener, after the sensor has acknowledged the write.
        /// </summary>
        protected override void OnWritten(IWriteConfigListener listener) => listener.OnConfigWritten();
    }
}
