/*
 * Listener for ReadSensorLogs. OnReadSensorLogsComplete receives the log entries at once as a List
 * of CoMoFirmwareLogEntry.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadSensorLogListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnReadSensorLogsComplete(List<CoMoFirmwareLogEntry> firmwareLogs);
    }
}
