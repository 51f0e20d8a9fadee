/*
 * Marks a commissioning list entry with a read-write IsSelected flag.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface ICommissioningListItem
    {
        bool IsSelected { set; get; }
    }
}
