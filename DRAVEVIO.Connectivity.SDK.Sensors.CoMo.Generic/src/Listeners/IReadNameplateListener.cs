using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Defines a listener that listens for read nameplate events.
    /// </summary>
    public interface IReadNameplateListener : ICoMoGenericProcessorListener
    {
        /// <summary>
        /// Is invoked when the nameplate is read.
        /// </summary>
        /// <param name="nameplate">The specific CoMoNameplate for a generic device</param>
        void OnNameplateRead(CoMoGenericNameplate nameplate);

        /// <summary>
        /// Is invoked when the sensor has no nameplate content.
        /// </summary>
        void OnNoNameplateSet();
    }
}
