using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    /// <summary>
    /// Defines the write MO schedule listener
    /// </summary>
    public interface IWriteMOScheduleListener : ICoMoProcessorListener, IFlowEventListener<bool>
    {
        /// <summary>
        /// Write MO success
        /// </summary>
        /// <param name="schedule">Device schedule</param>
        void OndMOScheduleWriteSuccess(CoMoOGMOSchedule schedule);
    }
}
