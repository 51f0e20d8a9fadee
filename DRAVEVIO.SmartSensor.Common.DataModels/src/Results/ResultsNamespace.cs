namespace DRAVEVIO.SmartSensor.Common.DataModels.Results
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class ResultsNamespace
    {
    }
}
