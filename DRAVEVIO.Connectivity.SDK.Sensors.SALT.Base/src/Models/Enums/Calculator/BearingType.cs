/*
 * Bearing categories numbered 0 to 3, with Other as the last value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum BearingType
    {
        Ball = 0,
        Tapered = 1,
        Spherical = 2,
        Other = 3,
    }
}
