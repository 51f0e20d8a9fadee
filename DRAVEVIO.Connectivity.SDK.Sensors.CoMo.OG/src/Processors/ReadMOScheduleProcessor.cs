/*
 * Reads one measurement schedule. The base is given the request code, the record size and the
 * BuildMOSchedule decoder; this class supplies the subtype and the listener notification.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads the measurement schedule with the given id.
    /// </summary>
    internal class ReadMOScheduleProcessor : ReadOperationalConfigProcessorBase<byte, CoMoOGMOSchedule, IReadMOScheduleListener>
    {
        public ReadMOScheduleProcessor(BluetoothTransporter transporter)
            : base(transporter, CoMoOGParameters.MOScheduleRequest, CoMoOGParameters.MOScheduleSize, CoMoOGDecoder.BuildMOSchedule)
        {
        }

        /// <summary>
        /// The input byte is the schedule id and is passed on as the request subtype, just as
        /// WriteMOScheduleProcessor does with ScheduleId.
        /// </summary>
        protected override byte GetSubType(byte input) => input;

        /// <summary>
        /// Each listener gets the decoded schedule first, then OnResult(true).
        /// </summary>
        protected override void DispatchResult() => Listeners.DispatchEvents(p => { p.OndMOScheduleReadSuccess(Result); p.OnResult(true); });
    }
}
