/*
 * Raw data reader for the pump. The default request ignores the hardware type and always returns
 * the shared default raw data request.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadRawDataProcessor : ReadRawDataProcessorBase
    {
        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override CoMoRawDataRequest GetDefaultRequest(string hardwareType) => CoMoEncoder.BuildDefaultRawDataRequest();
    }
}
