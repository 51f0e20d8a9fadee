/*
 * Callbacks for CheckBootloaderMode, which deliver the status as a plain bool beside the shared
 * PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface ICheckBootloaderModeListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnBootloaderModeStatusReceived(bool isBootloaderMode);
    }
}
