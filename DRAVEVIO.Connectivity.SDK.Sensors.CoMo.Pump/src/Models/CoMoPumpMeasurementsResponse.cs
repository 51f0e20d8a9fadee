/*
 * Pump measurements response: the shared response bound to the pump nameplate and trend types.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpMeasurementsResponse : CoMoMeasurementsResponse<CoMoPumpNameplate, CoMoPumpTrendData>
    {
    }
}
