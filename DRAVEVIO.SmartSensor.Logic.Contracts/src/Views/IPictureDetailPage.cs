/*
 * Marker interface for the picture detail page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IPictureDetailPage : IPage
    {
    }
}
