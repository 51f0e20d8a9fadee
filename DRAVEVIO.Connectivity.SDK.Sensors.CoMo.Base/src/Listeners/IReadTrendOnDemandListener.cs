/*
 * Listener that receives the single trend measured on demand.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadTrendOnDemandListener<TTrend> : ICoMoProcessorListener
    {
        void OnTrendOnDemandRead(TTrend trend);
    }
}
