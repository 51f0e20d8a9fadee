/*
 * Marker interface for the barcode scan page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IBarcodeScanPage : IPage
    {
    }
}
