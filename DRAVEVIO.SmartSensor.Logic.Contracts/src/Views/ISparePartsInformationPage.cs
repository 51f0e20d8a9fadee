/*
 * Marker interface for the spare parts information page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISparePartsInformationPage : IPage
    {
    }
}
