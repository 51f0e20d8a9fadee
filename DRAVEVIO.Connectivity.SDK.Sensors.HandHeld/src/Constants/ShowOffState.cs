namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants
{
    /// <summary>
    /// The steps of a guided measurement, as the device reports them.
    /// </summary>
    public enum ShowOffState : byte
    {
        TurningOnDevice = 0,
        AcRemoveM1 = 1,
        AcRemoveM2 = 2,
        LaserShaft = 3,
        LaserNDE = 4,
        LaserDE = 5,
        AssemblyM1M2 = 6,
        BlinkingLeds = 7,
        Measuring = 8,
        Done = 9
    }
}
