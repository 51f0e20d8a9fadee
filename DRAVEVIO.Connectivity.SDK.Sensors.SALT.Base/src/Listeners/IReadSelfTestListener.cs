/*
 * Callbacks for ReadSelfTest, which deliver a SALTSelfTest alongside flow events and the shared
 * PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadSelfTestListener : ISALTProcessorListener, IFlowEventListener
    {
        void OnSelfTestRead(SALTSelfTest selfTest);
    }
}
