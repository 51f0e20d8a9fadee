namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The side a sensor takes in speed synchronisation.
    /// </summary>
    public enum SpeedSyncSensorType : byte
    {
        Motor = 0x01,
        Pump = 0x02
    }
}
