using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners
{
    /// <summary>
    /// Defines the wireless hart settings listener
    /// </summary>
    public interface IReadWHSettingsListener : ICoMoProcessorListener, IFlowEventListener<CoMoOGWirelessHartSettings>
    {
        /// <summary>
        /// Wireless hart settings read success
        /// </summary>
        /// <param name="whSettings">Wireless hart settings</param>
        void OndWHSettingsReadSuccess(CoMoOGWirelessHartSettings whSettings);
    }
}
