/*
 * Marker interface for the toolset landing page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetLandingPage : IPage
    {
    }
}
