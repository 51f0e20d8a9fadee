using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common
{
    /// <summary>
    /// All listeners of the CoMo Motor commands in one, for a caller that listens to each.
    /// </summary>
    public interface ICoMoMotorListener :
        IReadMeasurementsListener, IReadNameplateListener, IWriteNameplateListener, IReadTrendListener,
        IReadTrendOnDemandListener, IReadConfigListener<CoMoExtendedTagConfig>, IWriteConfigListener
    {
    }
}
