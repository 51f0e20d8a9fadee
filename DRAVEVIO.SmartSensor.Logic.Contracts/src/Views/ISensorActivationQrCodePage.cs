/*
 * Marker interface for the activation QR code page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISensorActivationQrCodePage : IPage
    {
    }
}
