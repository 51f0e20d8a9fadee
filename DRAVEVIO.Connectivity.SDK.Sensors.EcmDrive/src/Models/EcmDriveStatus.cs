namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// The state of an ECM drive; its number is what is stored.
    /// </summary>
    public enum EcmDriveStatus
    {
        Stopped = 0,
        Running = 1,
        Fault = 2
    }
}
