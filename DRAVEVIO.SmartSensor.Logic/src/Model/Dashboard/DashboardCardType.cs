/*
 * Lists the dashboard card kinds, implicitly numbered from 0 (Event) to 5 (History).
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public enum DashboardCardType
    {
        Event,
        HealthParameter,
        OperationalParameter,
        Asset,
        Sensor,
        History
    }
}
