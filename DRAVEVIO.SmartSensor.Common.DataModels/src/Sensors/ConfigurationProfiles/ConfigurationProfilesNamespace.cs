namespace DRAVEVIO.SmartSensor.Common.DataModels.Sensors.ConfigurationProfiles
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class ConfigurationProfilesNamespace
    {
    }
}
