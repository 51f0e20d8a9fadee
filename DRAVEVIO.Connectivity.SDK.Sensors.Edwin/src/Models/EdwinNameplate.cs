namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// The nameplate stored on the sensor; the operating mode travels with it, so a mode change
    /// writes back the whole nameplate as read.
    /// </summary>
    public class EdwinNameplate
    {
        public string PartNumber { get; set; }

        public ushort NominalSpeed { get; set; }

        public EdwinOperatingMode OperatingMode { get; set; }

        public void ActivateDeepSleepMode() => OperatingMode = EdwinOperatingMode.DeepSleep;
    }
}
