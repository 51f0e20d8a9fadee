namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IPlatformFeatures
    {
        /// <summary>
        /// Opens the settings page for setting the system time on the device.
        /// </summary>
        void OpenTimeSettings();

        /// <summary>
        /// Ends the application process.
        /// </summary>
        void CloseApplication();

        bool IsBluetoothActive();

        /// <summary>
        /// The Activate methods return whether activation could be requested.
        /// </summary>
        bool ActivateBluetooth();

        bool IsLocationActive();

        bool ActivateLocation();

        /// <summary>
        /// Can the user disable vibration on the device?
        /// </summary>
        bool IsVibrationActivationEnabled();

        /// <summary>
        /// Height of the status bar, used to offset layouts.
        /// </summary>
        float GetStatusBarHeight();

        bool IsGooglePlayServicesAvailable();
    }
}
