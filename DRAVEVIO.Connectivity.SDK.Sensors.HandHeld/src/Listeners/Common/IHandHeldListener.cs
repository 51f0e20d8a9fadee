namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common
{
    /// <summary>
    /// All listeners of the hand-held commands in one, for a caller that listens to each.
    /// </summary>
    public interface IHandHeldListener :
        IReadMeasurementsListener, IReadNameplateListener, IWriteNameplateListener, IWriteRTCListener, ITurnOffListener
    {
    }
}
