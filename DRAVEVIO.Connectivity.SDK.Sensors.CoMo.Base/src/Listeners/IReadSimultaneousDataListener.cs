/*
 * Follows the same start, progress and end pattern as the narrow-band accelerometer listener. The
 * method names are distinct, so one class can implement both and tell the reads apart.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadSimultaneousDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnReadSimultaneousDataStart();
        void OnReadSimultaneousDataProgress(int current, int total);
        void OnReadSimultaneousDataEnd(byte[] result);
    }
}
