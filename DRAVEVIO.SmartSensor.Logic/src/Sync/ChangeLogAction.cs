/*
 * Two change log actions, Add (0) and Remove (1).
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogAction
    {
        Add,
        Remove,
    }
}
