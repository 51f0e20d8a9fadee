/*
 * Writes the sensor configuration through the shared base. The pump variant encodes the extended
 * tag config, the counterpart of the extended decode in ReadConfigProcessor.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class WriteConfigProcessor : WriteConfigProcessorBase<CoMoExtendedTagConfig>
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override byte[] EncodeTagConfig(CoMoExtendedTagConfig tagConfig) => CoMoEncoder.EncodeExtendedSensorConfig(tagConfig);
    }
}
