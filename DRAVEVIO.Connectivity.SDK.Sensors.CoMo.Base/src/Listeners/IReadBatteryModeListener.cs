/*
 * Listener for ReadBatteryMode. OnBatteryModeRead receives a plain CoMoBatteryMode: Normal,
 * Degraded1, Degraded2 or BatteryDrained.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadBatteryModeListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnBatteryModeRead(CoMoBatteryMode mode);
    }
}
