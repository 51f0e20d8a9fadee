/*
 * Reduction strength levels, running from None at 0 to VeryStrong at 3.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ReductionFactorTypes
    {
        None = 0,
        Moderate = 1,
        Strong = 2,
        VeryStrong = 3,
    }
}
