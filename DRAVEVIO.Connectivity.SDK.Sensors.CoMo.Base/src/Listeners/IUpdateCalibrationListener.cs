/*
 * Listener for UpdateCalibrationData. Beyond the usual pair of base listeners it also inherits
 * IFlowEventListener, and it adds OnSensorCalibrationUpdated.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IUpdateCalibrationListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>, IFlowEventListener
    {
        void OnSensorCalibrationUpdated();
    }
}
