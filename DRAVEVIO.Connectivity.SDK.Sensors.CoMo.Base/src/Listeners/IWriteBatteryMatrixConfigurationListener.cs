/*
 * Listener for WriteBatteryMatrixConfiguration. OnBatteryConfigurationWriteSuccess takes no
 * arguments, and errors are typed as CoMoError through the device command listener.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteBatteryMatrixConfigurationListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnBatteryConfigurationWriteSuccess();
    }
}
