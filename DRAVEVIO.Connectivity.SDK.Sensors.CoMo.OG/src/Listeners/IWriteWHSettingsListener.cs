using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    /// <summary>
    /// Defines the wireless hart settings listener
    /// </summary>
    public interface IWriteWHSettingsListener : ICoMoProcessorListener, IFlowEventListener<bool>
    {
        /// <summary>
        /// Wireless hart settings write success
        /// </summary>
        /// <param name="whSettings">Wireless hart settings</param>
        void OndWHSettingsWriteSuccess(CoMoOGWirelessHartSettings whSettings);
    }
}
