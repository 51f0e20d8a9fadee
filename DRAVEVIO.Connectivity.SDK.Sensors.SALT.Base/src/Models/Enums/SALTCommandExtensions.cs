/*
 * Renders a header command as the hexadecimal digits of its numeric value, not its name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    internal static class SALTCommandExtensions
    {
        public static string GetValue(this SALTHeaderCommand command)
        {
            return command.ToString("X");
        }
    }
}
