/*
 * Raw data callbacks: progress as received against total, then the finished data.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadRawDataListener : IEdwinBaseListener
    {
        void OnRawDataProgress(int received, int total);

        void OnRawDataEnd(EdwinRawData rawData);
    }
}
