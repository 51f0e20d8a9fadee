/*
 * Percentage bands stored as positions 0 to 4; for example, Between15And25 is 2.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorPercentage
    {
        SmallerThan10 = 0,
        Between10And15 = 1,
        Between15And25 = 2,
        Between25And35 = 3,
        GreaterThan35 = 4,
    }
}
