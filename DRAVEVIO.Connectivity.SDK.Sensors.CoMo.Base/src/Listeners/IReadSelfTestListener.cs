/*
 * Listener for ReadSelfTest with two callbacks. OnSelfTestRequested shares its name with
 * ITriggeredAdvancedSelfTestListener's, and OnSelfTestComplete carries the CoMoSelfTest result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadSelfTestListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnSelfTestComplete(CoMoSelfTest result);
        void OnSelfTestRequested();
    }
}
