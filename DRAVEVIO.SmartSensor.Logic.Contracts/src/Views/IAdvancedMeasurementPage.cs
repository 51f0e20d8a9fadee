/*
 * Marker interface for the advanced measurement page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IAdvancedMeasurementPage : IPage
    {
    }
}
