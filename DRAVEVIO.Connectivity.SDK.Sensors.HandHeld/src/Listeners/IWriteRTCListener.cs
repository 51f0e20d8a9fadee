namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    /// <summary>
    /// WriteRTCProcessor calls OnWriteRTCSuccess after the clock request completes without
    /// throwing.
    /// </summary>
    public interface IWriteRTCListener : IHandHeldProcessorListener
    {
        void OnWriteRTCSuccess();
    }
}
