namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    /// <summary>
    /// How a scanned device changed: came into range (first seen or back), seen again, or out of
    /// range. Enters is the name some callers use for Discovered.
    /// </summary>
    public enum SensorStautusChangeType
    {
        Discovered,
        Updated,
        Exits,
        Enters = Discovered
    }
}
