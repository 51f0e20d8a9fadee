/*
 * Marker interface for the toolset gateway information page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetGatewayInformationPage : IPage
    {
    }
}
