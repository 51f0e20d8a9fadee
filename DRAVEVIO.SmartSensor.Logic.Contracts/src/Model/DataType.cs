/*
 * Numbers data value kinds explicitly; String and Float are aliases that share the values of Text
 * (3) and Decimal (2).
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public enum DataType
    {
        Undefined = 0,
        Predefined = 1,
        Decimal = 2,
        Text = 3,
        Epochtime = 4,
        DateTime = 5,
        Boolean = 6,
        String = Text,
        Float = Decimal
    }
}
