/*
 * Listener for TriggerAdvancedSelfTest. Unlike IReadSelfTestListener, it adds only
 * OnSelfTestRequested and has no completion callback carrying CoMoSelfTest data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface ITriggeredAdvancedSelfTestListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnSelfTestRequested();
    }
}
