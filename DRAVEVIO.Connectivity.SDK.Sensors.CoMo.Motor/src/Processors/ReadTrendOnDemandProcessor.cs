/*
 * Motor on-demand trend reader, configured entirely through the base constructor.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    internal class ReadTrendOnDemandProcessor : ReadTrendOnDemandProcessorBase<CoMoMotorTrendData>
    {
        /// <summary>
        /// Passes the motor trend record size and BuildTrend as the decoder, so base reads are
        /// decoded with the motor trend layout.
        /// </summary>
        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter, MotorSensorParameters.TrendDataSize, CoMoMotorDecoder.BuildTrend)
        {
        }
    }
}
