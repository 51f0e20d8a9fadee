/*
 * Fixes the shared nameplate-read listener to the pump nameplate model.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadNameplateListener : Base.Listeners.IReadNameplateListener<CoMoPumpNameplate>
    {
    }
}
