namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// The sensor's settings; bit 10 of Flags enables the three-axis raw data read.
    /// </summary>
    public class EdwinSettings
    {
        public ushort AdInterval { get; set; }

        public ushort Flags { get; set; }
    }
}
