using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    /// <summary>
    /// Defines the read MO schedule listener
    /// </summary>
    public interface IReadMOScheduleListener : ICoMoProcessorListener, IFlowEventListener<bool>
    {
        /// <summary>
        /// Read MO success
        /// </summary>
        /// <param name="schedule">Device schedule</param>
        void OndMOScheduleReadSuccess(CoMoOGMOSchedule schedule);
    }
}
