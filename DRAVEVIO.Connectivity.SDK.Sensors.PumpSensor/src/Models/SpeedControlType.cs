namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// How the pump's motor speed is controlled.
    /// </summary>
    public enum SpeedControlType : byte
    {
        Fixed = 0,
        Variable = 1
    }
}
