/*
 * Marker interface for the product info page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IProductInfoPage : IPage
    {
    }
}
