namespace DRAVEVIO.SmartSensor.Common.Utils.Log
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class LogNamespace
    {
    }
}
