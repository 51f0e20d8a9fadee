/*
 * Listener for ReadBattery. OnBatteryRead receives a float, the same type the command declares as
 * its result, and the parameter is named as a battery voltage.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadBatteryListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnBatteryRead(float batteryVoltage);
    }
}
