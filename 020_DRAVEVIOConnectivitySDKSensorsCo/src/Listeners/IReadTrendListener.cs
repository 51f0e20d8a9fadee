using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadTrendListener : ICoMoProcessorListener
    {
        void OnTrendStart(int expectedCount);

        void OnTrendProgress(int current, int total);

        void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends);
    }
}
