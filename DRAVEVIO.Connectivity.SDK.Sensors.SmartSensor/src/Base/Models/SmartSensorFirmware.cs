namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// A firmware image: an OTAU file, header included (see OtauUtils).
    /// </summary>
    public class SmartSensorFirmware
    {
        public byte[] FileContent { get; set; }
    }
}
