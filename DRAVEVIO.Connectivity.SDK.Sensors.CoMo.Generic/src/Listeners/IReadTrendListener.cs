using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Defines a listener that listens for read trend events.
    /// </summary>
    public interface IReadTrendListener : ICoMoGenericProcessorListener
    {
        /// <summary>
        /// Is invoked when the reading of the trend data starts.
        /// </summary>
        /// <param name="expectedCount">The expected count of trend data sets</param>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// Is invoked when the reading of the trend data makes progress.
        /// </summary>
        /// <param name="current">The currently read dataset count</param>
        /// <param name="total">The total dataset count</param>
        void OnTrendProgress(int current, int total);

        /// <summary>
        /// Is invoked when the reading of the trend data has ended.
        /// </summary>
        /// <param name="trends">The trends read from the device</param>
        void OnTrendEnd(IEnumerable<CoMoGenericTrendData> trends);
    }
}
