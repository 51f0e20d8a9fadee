/*
 * Pump on-demand trend reader. The base receives the pump trend record size and the pump decoder,
 * so it can size pump trend records and turn them into CoMoPumpTrendData.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadTrendOnDemandProcessor : ReadTrendOnDemandProcessorBase<CoMoPumpTrendData>
    {
        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter, PumpSensorParameters.TrendDataSize, CoMoPumpDecoder.BuildTrend)
        {
        }
    }
}
