/*
 * Marker interface for the tutorial page, adding no members to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ITutorialPage : IPage
    {
    }
}
