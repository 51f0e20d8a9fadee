namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface INfcService
    {
        /// <summary>
        /// Returns whether the device has a Nfc Adaptor
        /// </summary>
        bool IsSupported();

        /// <summary>
        /// Returns whether the Nfc Adapter is active
        /// </summary>
        bool IsActive();

        /// <summary>
        /// Appropriately alert user to enable Nfc
        /// </summary>
        bool ActivateNfc();

        /// <summary>
        /// Starts scanning for tags
        /// </summary>
        bool StartScan();

        /// <summary>
        /// Stops scanning for tags
        /// </summary>
        bool StopScan();
    }
}
