namespace DRAVEVIO.SmartSensor.Common.DataModels.Popup
{
    /// <summary>
    /// Callers import this namespace; none of its types is used yet.
    /// </summary>
    internal static class PopupNamespace
    {
    }
}
