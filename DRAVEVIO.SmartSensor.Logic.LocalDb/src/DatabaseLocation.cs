/*
 * Picks which local database a repository call targets; Default when omitted.
 */
namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public enum DatabaseLocation
    {
        Default,
        Cache,
    }
}
