/*
 * Marker interface for the bearing designation page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IBearingDesignationPage : IPage
    {
    }
}
