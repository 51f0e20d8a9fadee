using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners.Common
{
    /// <summary>
    /// All listeners of the CoMo OG commands in one, for a caller that listens to each.
    /// </summary>
    public interface ICoMoOGListener :
        IReadWHSettingsListener, IWriteWHSettingsListener, IReadMOScheduleListener, IWriteMOScheduleListener,
        IReadConfigListener<CoMoExtendedTagConfig>, IWriteConfigListener
    {
    }
}
