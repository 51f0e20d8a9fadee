using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadNameplateListener : ICoMoProcessorListener
    {
        void OnNameplateRead(CoMoMotorNameplate nameplate);

        /// <summary>
        /// Is invoked with an empty nameplate when the sensor has none set.
        /// </summary>
        void OnNoNameplateSet(CoMoMotorNameplate nameplate);
    }
}
