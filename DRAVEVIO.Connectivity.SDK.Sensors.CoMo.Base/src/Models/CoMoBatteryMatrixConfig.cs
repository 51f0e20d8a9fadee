using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Object representing the matrix (configuration) of the battery matrix
    /// </summary>
    public class CoMoBatteryMatrixConfig
    {
        /// <summary>
        /// List of battery monitoring matrix entries
        /// </summary>
        public List<CoMoBatteryMatrixEntry> BatteryMonitoringList { get; set; }

        /// <summary>
        /// The initial charge of the device in Ah
        /// </summary>
        public float BatteryInitalChargeAh { get; set; }

        /// <summary>
        /// The leakage of the battery at 25 degC
        /// </summary>
        public float BatteryLeakageAt25DegAh { get; set; }
    }
}
