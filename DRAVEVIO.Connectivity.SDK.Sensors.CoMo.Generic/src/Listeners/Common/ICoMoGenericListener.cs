using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners.Common
{
    /// <summary>
    /// All listeners of the CoMo Generic commands in one, for a caller that listens to each.
    /// </summary>
    public interface ICoMoGenericListener :
        IReadMeasurementsListener, IReadNameplateListener, IWriteNameplateListener, IReadTrendListener,
        IReadTrendOnDemandListener, IReadConfigListener<CoMoTagConfig>, IWriteConfigListener
    {
    }
}
