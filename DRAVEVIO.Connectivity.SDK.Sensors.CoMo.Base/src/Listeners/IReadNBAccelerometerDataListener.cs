/*
 * Listener with start, progress and end callbacks. Progress reports current against total, and the
 * end callback delivers the result as a raw byte array.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadNBAccelerometerDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnReadNBAccelerometerDataStart();
        void OnReadNBAccelerometerDataProgress(int current, int total);
        void OnReadNBAccelerometerDataEnd(byte[] result);
    }
}
