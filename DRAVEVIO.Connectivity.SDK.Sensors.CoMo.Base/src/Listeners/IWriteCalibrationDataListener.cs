/*
 * Listener for WriteCalibrationData. Like IUpdateCalibrationListener it also inherits
 * IFlowEventListener, and it adds a parameterless OnCalibrationDataWritten.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteCalibrationDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>, IFlowEventListener
    {
        void OnCalibrationDataWritten();
    }
}
