/*
 * Fixes the shared trend listener to the pump trend record type.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadTrendListener : Base.Listeners.IReadTrendListener<CoMoPumpTrendData>
    {
    }
}
