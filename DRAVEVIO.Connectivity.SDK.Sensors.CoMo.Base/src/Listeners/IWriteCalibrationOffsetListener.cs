/*
 * Listener for WriteCalibrationOffset, the write counterpart of IReadCalibrationOffsetListener.
 * OnCalibrationOffsetWritten takes no arguments.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteCalibrationOffsetListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnCalibrationOffsetWritten();
    }
}
