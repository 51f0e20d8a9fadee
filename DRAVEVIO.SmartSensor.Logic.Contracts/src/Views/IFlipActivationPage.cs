/*
 * Marker interface for the flip activation page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IFlipActivationPage : IPage
    {
    }
}
