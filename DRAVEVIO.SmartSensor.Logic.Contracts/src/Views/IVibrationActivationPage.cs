/*
 * Marker interface for the vibration activation page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IVibrationActivationPage : IPage
    {
    }
}
