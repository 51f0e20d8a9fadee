/*
 * Trend read progress: the expected record count at start, current and total as records arrive,
 * and all trends at the end.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadTrendListener<TTrend> : ICoMoProcessorListener
    {
        void OnTrendStart(int expectedCount);

        void OnTrendProgress(int current, int total);

        void OnTrendEnd(IEnumerable<TTrend> trends);
    }
}
