/*
 * Marker interface for the NFC activation page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface INfcActivationPage : IPage
    {
    }
}
