using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// A time of day range, 00:00 to 24:00, in which the sensor saves power.
    /// </summary>
    public class SmartSensorPowerSavingPeriod
    {
        public SmartSensorPowerSavingPeriod(TimeSpan start, TimeSpan end)
        {
            Start = start;
            End = end;
        }

        public TimeSpan Start { get; }

        public TimeSpan End { get; }
    }
}
