using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadTrendListener : ICoMoProcessorListener
    {
        void OnTrendStart(int expectedCount);

        void OnTrendProgress(int current, int total);

        void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends);
    }
}
