/*
 * Listener for ReadBatteryMatrix. Its OnBatteryRead shares its name with IReadBatteryListener's
 * callback but takes a CoMoBatteryMonitoringMatrix instead of a float, so a class implementing
 * both gets two overloads.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadBatteryMatrixListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnBatteryRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);
    }
}
