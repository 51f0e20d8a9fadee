/*
 * Assembles the pump measurement read from the shared base. The factory methods hand the base new
 * nameplate, trend and on-demand trend processors on the same transporter, and the request builder
 * wraps the firmware version for the nameplate read.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadMeasurementsProcessor : ReadMeasurementsProcessorBase<CoMoPumpNameplateReadRequest, CoMoPumpNameplate, CoMoPumpTrendData, CoMoPumpMeasurementsResponse>
    {
        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Each call creates a new processor that shares this transporter.
        /// </summary>
        protected override ReadNameplateProcessorBase<CoMoPumpNameplateReadRequest, CoMoPumpNameplate> NewNameplateProcessor() => new ReadNameplateProcessor(Transporter);

        protected override ReadTrendProcessorBase<CoMoPumpTrendData> NewTrendProcessor() => new ReadTrendProcessor(Transporter);

        protected override ReadTrendOnDemandProcessorBase<CoMoPumpTrendData> NewTrendOnDemandProcessor() => new ReadTrendOnDemandProcessor(Transporter);

        /// <summary>
        /// The version is stored as given; nothing parses or checks it here.
        /// </summary>
        protected override CoMoPumpNameplateReadRequest BuildNameplateRequest(string firmwareVersion) => new CoMoPumpNameplateReadRequest { FirmwareVersion = firmwareVersion };
    }
}
