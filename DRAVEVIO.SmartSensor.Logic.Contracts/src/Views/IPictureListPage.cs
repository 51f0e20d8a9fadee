/*
 * Marker interface for the picture list page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IPictureListPage : IPage
    {
    }
}
