/*
 * Shaft axis choice with two values: Horizontal is 0 and Vertical is 1.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum ShaftOrientation
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
