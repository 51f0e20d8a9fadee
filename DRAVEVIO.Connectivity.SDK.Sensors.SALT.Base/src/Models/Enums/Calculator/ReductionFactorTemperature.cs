/*
 * Temperature bands stored as indexes 0 to 3, not as degrees; for example, Between85And110 is 2.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorTemperature
    {
        SmallerThan75 = 0,
        Between75And85 = 1,
        Between85And110 = 2,
        GreaterThan110 = 3,
    }
}
