/*
 * Callbacks for WriteFirmware: progress given as a current count out of a total, and a separate
 * signal on completion.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IWriteFirmwareListener : ISALTProcessorListener
    {
        void OnFirmwareProgress(int current, int total);

        void OnFirmwareUpdateComplete();
    }
}
