namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// The pump's impeller.
    /// </summary>
    public enum PumpType : byte
    {
        ChanelImpeller = 0,
        VortexImpeller = 1
    }
}
