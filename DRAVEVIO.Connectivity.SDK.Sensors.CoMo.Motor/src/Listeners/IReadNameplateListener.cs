/*
 * Binds the shared nameplate-read listener contract to the motor nameplate model,
 * CoMoMotorNameplate.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadNameplateListener : Base.Listeners.IReadNameplateListener<CoMoMotorNameplate>
    {
    }
}
