using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadNameplateListener : ICoMoProcessorListener
    {
        void OnNameplateRead(CoMoPumpNameplate nameplate);

        /// <summary>
        /// Is invoked with an empty nameplate when the sensor has none set.
        /// </summary>
        void OnNoNameplateSet(CoMoPumpNameplate nameplate);
    }
}
