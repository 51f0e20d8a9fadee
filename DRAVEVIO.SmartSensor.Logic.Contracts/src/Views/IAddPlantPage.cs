/*
 * Marker interface for the add-plant page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IAddPlantPage : IPage
    {
    }
}
