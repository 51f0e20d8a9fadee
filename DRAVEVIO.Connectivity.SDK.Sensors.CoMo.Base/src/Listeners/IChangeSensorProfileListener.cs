/*
 * Listener for ChangeSensorProfile. Its only added callback, OnSensorProfileChanged, takes no
 * arguments, so a success reports no data beyond the call.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IChangeSensorProfileListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnSensorProfileChanged();
    }
}
