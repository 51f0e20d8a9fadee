/*
 * The shared measurements response shape, closed over the motor nameplate and motor trend types.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorMeasurementsResponse : CoMoMeasurementsResponse<CoMoMotorNameplate, CoMoMotorTrendData>
    {
    }
}
