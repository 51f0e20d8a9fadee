/*
 * Renders a variable type as hexadecimal digits of its numeric value, not its name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    internal static class VariableTypeExtensions
    {
        public static string GetValue(this SALTVariableType variable)
        {
            return variable.ToString("X");
        }
    }
}
