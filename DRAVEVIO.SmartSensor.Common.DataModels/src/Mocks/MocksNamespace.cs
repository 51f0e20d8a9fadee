namespace DRAVEVIO.SmartSensor.Common.DataModels.Mocks
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class MocksNamespace
    {
    }
}
