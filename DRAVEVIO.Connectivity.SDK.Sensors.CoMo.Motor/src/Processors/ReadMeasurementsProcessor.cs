/*
 * Motor measurements reader. ReadMeasurementsProcessorBase drives the work and gets its nameplate,
 * trend and on-demand trend readers from the three factory overrides; each factory builds a motor
 * processor on this instance's Transporter.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    internal class ReadMeasurementsProcessor : ReadMeasurementsProcessorBase<object, CoMoMotorNameplate, CoMoMotorTrendData, CoMoMotorMeasurementsResponse>
    {
        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Nameplate reading takes no input here, which is why object is its input type.
        /// </summary>
        protected override ReadNameplateProcessorBase<object, CoMoMotorNameplate> NewNameplateProcessor() => new ReadNameplateProcessor(Transporter);

        protected override ReadTrendProcessorBase<CoMoMotorTrendData> NewTrendProcessor() => new ReadTrendProcessor(Transporter);

        protected override ReadTrendOnDemandProcessorBase<CoMoMotorTrendData> NewTrendOnDemandProcessor() => new ReadTrendOnDemandProcessor(Transporter);
    }
}
