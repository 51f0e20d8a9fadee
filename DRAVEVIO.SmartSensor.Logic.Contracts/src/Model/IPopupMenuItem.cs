/*
 * Exposes a read-only id, title and description for a popup menu entry.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface IPopupMenuItem
    {
        int Id { get; }

        string Title { get; }

        string Description { get; }
    }
}
