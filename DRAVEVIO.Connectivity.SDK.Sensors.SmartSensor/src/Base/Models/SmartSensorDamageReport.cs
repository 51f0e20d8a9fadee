using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The shocks the sensor recorded above its damage limit; empty when there were none.
    /// </summary>
    public class SmartSensorDamageReport
    {
        public List<SmartSensorDamageEvent> DamageReport { get; set; } = new List<SmartSensorDamageEvent>();
    }
}
