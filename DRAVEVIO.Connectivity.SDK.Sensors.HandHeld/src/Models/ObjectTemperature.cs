namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    /// <summary>
    /// The temperature in °C the laser thermometer reads off the machine.
    /// </summary>
    public class ObjectTemperature
    {
        public float Temperature { get; set; }
    }
}
