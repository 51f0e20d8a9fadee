/*
 * Working days stored as the count minus one; for example, Five is 4 and Seven is 6.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator
{
    public enum WorkingDaysPerWeek
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Five = 4,
        Six = 5,
        Seven = 6,
    }

}
