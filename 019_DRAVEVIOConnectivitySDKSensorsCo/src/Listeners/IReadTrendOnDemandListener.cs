using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadTrendOnDemandListener : ICoMoProcessorListener
    {
        void OnTrendOnDemandRead(CoMoMotorTrendData trend);
    }
}
