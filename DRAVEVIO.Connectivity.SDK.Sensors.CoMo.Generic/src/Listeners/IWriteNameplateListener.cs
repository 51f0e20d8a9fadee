using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Defines a listener that listens for write nameplate events.
    /// </summary>
    public interface IWriteNameplateListener : ICoMoGenericProcessorListener
    {
        /// <summary>
        /// Is invoked when the nameplate is written successfully.
        /// </summary>
        void OnNameplateWriteSuccess();
    }
}
