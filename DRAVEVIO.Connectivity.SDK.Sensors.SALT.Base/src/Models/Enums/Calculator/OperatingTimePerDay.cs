/*
 * Daily run time stored as an index, not as hours: Hours16 has the value 2, not 16.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum OperatingTimePerDay
    {
        Hours8 = 0,
        Hours12 = 1,
        Hours16 = 2,
        Hours24 = 3,
    }
}
