namespace DRAVEVIO.SmartSensor.Common.DataModels.Messaging
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class MessagingNamespace
    {
    }
}
