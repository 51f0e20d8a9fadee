namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    /// <summary>
    /// Why a scan stopped: the radio is off, or the scan failed.
    /// </summary>
    public enum ScanError
    {
        BluetoothOff,
        ScanFailed
    }
}
