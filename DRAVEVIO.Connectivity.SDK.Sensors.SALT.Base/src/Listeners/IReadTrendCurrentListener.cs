/*
 * Callbacks for ReadTrend, which deliver a SALTTrend alongside flow events and the shared
 * PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadTrendCurrentListener : ISALTProcessorListener, IFlowEventListener
    {
        void OnReadTrendCurrent(SALTTrend trend);
    }
}
