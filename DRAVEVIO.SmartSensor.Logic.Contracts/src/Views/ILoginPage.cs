/*
 * Marker interface for the login page, adding no members to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ILoginPage : IPage
    {
    }
}
