using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadTrendOnDemandListener : ICoMoProcessorListener
    {
        void OnTrendOnDemandRead(CoMoPumpTrendData trend);
    }
}
