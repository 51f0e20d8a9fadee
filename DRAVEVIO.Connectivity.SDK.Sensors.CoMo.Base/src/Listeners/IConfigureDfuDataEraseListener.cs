/*
 * Listener for ConfigureDfuDataErase, combining the CoMoError-typed device command listener with a
 * parameterless OnDataEraseConfiguredForDfu callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IConfigureDfuDataEraseListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnDataEraseConfiguredForDfu();
    }
}
