/*
 * Listener for ReadCalibrationOffset, whose input type is CalibrationOffsetType.
 * OnCalibrationOffsetRead receives the CoMoCalibrationOffset the command declares as its result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadCalibrationOffsetListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnCalibrationOffsetRead(CoMoCalibrationOffset data);
    }
}
