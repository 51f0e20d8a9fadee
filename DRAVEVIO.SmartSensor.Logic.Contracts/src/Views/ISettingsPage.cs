/*
 * Marker interface for the settings page, adding no members to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISettingsPage : IPage
    {
    }
}
