using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Object repesenting the formular to calculate battery lifetime left
    /// </summary>
    public class CoMoBatteryMonitoringMatrix
    {
        /// <summary>
        /// The initial configuration of the battery matrix
        /// </summary>
        public CoMoBatteryMatrixConfig BatteryMatrixConfig { get; set; }

        /// <summary>
        /// Time device has been powered on
        /// </summary>
        public ulong SystemOnTimeMilliseconds { get; set; }

        /// <summary>
        /// Total consumed battery charge in Ah
        /// </summary>
        public float ConsumedBatteryChargeAh { get; set; }

        /// <summary>
        /// Moving average consumption in Ah
        /// </summary>
        public float MovingAverageConsumptionAh { get; set; }

        /// <summary>
        /// Remaining battery lifetime as a percentage
        /// </summary>
        public int RemainingBatteryLifetime { get; set; }
    }
}
