/*
 * Callbacks for StartPurge, which report purge progress as SALTPurgeStatus values beside the
 * shared PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IPurgeListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnPurgeStatusChanged(SALTPurgeStatus status);
    }
}
