/*
 * Writes one measurement schedule. The base gets the shared request code, EncodeMOSchedule and a
 * success callback, and GetSubType addresses the write by schedule id.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Writes a measurement schedule, addressed by its id.
    /// </summary>
    internal class WriteMOScheduleProcessor : WriteOperationalConfigProcessorBase<CoMoOGMOSchedule, IWriteMOScheduleListener>
    {
        /// <summary>
        /// On success each listener receives the written data, then OnResult(true).
        /// </summary>
        public WriteMOScheduleProcessor(BluetoothTransporter transporter)
            : base(transporter, CoMoOGParameters.MOScheduleRequest, CoMoOGEncoder.EncodeMOSchedule, (p, data) => { p.OndMOScheduleWriteSuccess(data); p.OnResult(true); })
        {
        }

        /// <summary>
        /// Uses the same id the read side takes as its input; for example, schedule 2 is written
        /// with subtype 2 and read with input 2.
        /// </summary>
        protected override byte GetSubType(CoMoOGMOSchedule input) => input.ScheduleId;
    }
}
