/*
 * A config-write listener. Unlike IReadConfigListener it is not generic, and OnConfigWrite takes
 * no config value.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IWriteConfigListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnConfigWrite();
    }
}
