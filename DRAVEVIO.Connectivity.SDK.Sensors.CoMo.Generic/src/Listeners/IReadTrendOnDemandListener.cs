using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Defines a listener that listens for read trend on demand events.
    /// </summary>
    public interface IReadTrendOnDemandListener : ICoMoGenericProcessorListener
    {
        /// <summary>
        /// Is invoked when the trend on demand is read.
        /// </summary>
        /// <param name="trend">The read trend on demand</param>
        void OnTrendOnDemandRead(CoMoGenericTrendData trend);
    }
}
