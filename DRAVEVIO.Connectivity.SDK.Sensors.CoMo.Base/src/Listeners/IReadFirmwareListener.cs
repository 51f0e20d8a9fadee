/*
 * Listener for ReadFirmware. OnFirmwareRead receives the version as a string, the same form as
 * constants such as FirmwareVersions.Firmware5_7_7.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadFirmwareListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnFirmwareRead(string firmwareVersion);
    }
}
