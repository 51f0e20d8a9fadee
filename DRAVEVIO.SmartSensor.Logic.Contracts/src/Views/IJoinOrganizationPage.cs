/*
 * Marker interface for the join-organization page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IJoinOrganizationPage : IPage
    {
    }
}
