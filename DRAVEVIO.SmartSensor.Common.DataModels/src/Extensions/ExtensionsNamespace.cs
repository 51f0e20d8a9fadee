namespace DRAVEVIO.SmartSensor.Common.DataModels.Extensions
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class ExtensionsNamespace
    {
    }
}
