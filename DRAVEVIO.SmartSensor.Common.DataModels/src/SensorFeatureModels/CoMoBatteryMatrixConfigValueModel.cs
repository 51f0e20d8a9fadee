/*
 * Bundles a list of CoMoBatteryMatrixEntryValueModel entries with two float charge values. The
 * list stays null until it is set.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class CoMoBatteryMatrixConfigValueModel
    {
        public List<CoMoBatteryMatrixEntryValueModel> BatteryMonitoringList { get; set; }
        public float BatteryInitalChargeAh { get; set; }
        public float BatteryLeakageAt25DegAh { get; set; }
    }
}
