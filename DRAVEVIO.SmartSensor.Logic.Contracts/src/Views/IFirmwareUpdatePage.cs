/*
 * Marker interface for the firmware update page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IFirmwareUpdatePage : IPage
    {
    }
}
