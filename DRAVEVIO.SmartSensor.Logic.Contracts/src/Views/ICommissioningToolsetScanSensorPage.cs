/*
 * Marker interface for the toolset scan-sensor page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetScanSensorPage : IPage
    {
    }
}
