/*
 * Renders a config header command as hexadecimal digits of its numeric value, not its name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    internal static class SALTConfigCommandExtensions
    {
        public static string GetValue(this SALTConfigHeaderCommand command)
        {
            return command.ToString("X");
        }
    }
}
