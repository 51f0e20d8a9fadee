/*
 * Narrows the shared measurements listener contract to CoMoMotorMeasurementsResponse, so motor
 * callers receive motor-typed results.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadMeasurementsListener : Base.Listeners.IReadMeasurementsListener<CoMoMotorMeasurementsResponse>
    {
    }
}
