/*
 * Callbacks for ReadFirmware, which deliver the firmware version as a string beside the shared
 * PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadFirmwareListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnFirmwareRead(string firmwareVersion);
    }
}
