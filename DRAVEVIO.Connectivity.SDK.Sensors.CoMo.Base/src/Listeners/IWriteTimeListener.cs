/*
 * Listener for WriteTime, adding a parameterless OnTimeWriteSuccess to the CoMoError-typed
 * listener base.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteTimeListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnTimeWriteSuccess();
    }
}
