/*
 * Marker interface for the toolset gateway details page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetGatewayDetailsPage : IPage
    {
    }
}
