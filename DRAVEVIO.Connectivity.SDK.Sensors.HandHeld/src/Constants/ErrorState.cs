namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants
{
    /// <summary>
    /// The device's error during a guided measurement. Battery to Temp stop it; Vibration and
    /// Temperature ask the user to repeat the step; the ones after Temperature stop it.
    /// </summary>
    public enum ErrorState : byte
    {
        NoError = 0,
        Battery = 1,
        Temp = 2,
        Vibration = 3,
        Temperature = 4,
        Probe = 5
    }
}
