namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Trend reading progress: the index of the last record received (from 0) of all.
    /// </summary>
    public class PumpSensorTrendProgress
    {
        public int Current { get; internal set; }

        public int Total { get; internal set; }
    }
}
