/*
 * Callbacks for ReadDispenseLog: the whole log arrives in one call as a sequence of
 * SALTDispenseLogEntry, beside the shared PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadDispenseLogListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnDispenseLogRead(IEnumerable<SALTDispenseLogEntry> dispenseLog);
    }
}
