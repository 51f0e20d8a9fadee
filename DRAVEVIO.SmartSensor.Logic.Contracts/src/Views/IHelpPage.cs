/*
 * Marker interface for the help page, adding no members to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IHelpPage : IPage
    {
    }
}
