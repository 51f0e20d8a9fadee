namespace DRAVEVIO.Connectivity.SDK.Core.Enums
{
    /// <summary>
    /// How a scanned device changed: first seen, seen again, back in range, or out of range.
    /// </summary>
    public enum SensorStautusChangeType
    {
        Discovered,
        Updated,
        Enters,
        Exits
    }
}
