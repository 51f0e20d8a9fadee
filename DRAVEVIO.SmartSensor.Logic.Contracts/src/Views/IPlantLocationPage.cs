/*
 * Marker interface for the plant location page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IPlantLocationPage : IPage
    {
    }
}
