/*
 * Holds one day's power saving periods in a list that starts empty and is filled in place.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public class SmartSensorPowerSavingDayConfig
    {
        public List<SmartSensorPowerSavingPeriod> TimePeriods { get; } = new List<SmartSensorPowerSavingPeriod>();
    }
}
