/*
 * Callback receiving the decoded self-test counters record.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadSelfTestListener : IEdwinBaseListener
    {
        void OnSelfTestRead(EdwinSelfTestData selfTest);
    }
}
