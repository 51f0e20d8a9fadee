namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common
{
    /// <summary>
    /// All listeners of the SALT commands in one, for a caller that listens to each.
    /// </summary>
    public interface ISALTListener :
        IAuthenticateListener, IAuthenticateResetListener, IWriteNameplateListener, IReadNameplateListener,
        IReadMeasurementsListener, IReadTrendCurrentListener, ITurnOnOffListener, IPurgeListener,
        IWriteCartridgeInfoListener, IWriteFirmwareListener, ICheckBootloaderModeListener, IReadDispenseLogListener,
        IReadEventLogListener
    {
    }
}
