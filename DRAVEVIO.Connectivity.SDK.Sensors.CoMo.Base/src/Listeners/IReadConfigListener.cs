/*
 * A generic config-read listener. The constraint limits TTagConfig to CoMoTagConfig or a derived
 * type, so each product can receive its own config type in OnConfigRead.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadConfigListener<TTagConfig> : ICoMoProcessorListener, IDeviceCommandListener<CoMoError> where TTagConfig : CoMoTagConfig
    {
        void OnConfigRead(TTagConfig config);
    }
}
