using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Base of the listeners of CoMo Generic commands.
    /// </summary>
    public interface ICoMoGenericProcessorListener : ICoMoProcessorListener
    {
    }
}
