namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// One value stored for a sensor: its authentication id, passkey or firmware version.
    /// </summary>
    public class SensorValueRequestDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public int sensorTypeID { get; set; }
        public string value { get; set; }
    }
}
