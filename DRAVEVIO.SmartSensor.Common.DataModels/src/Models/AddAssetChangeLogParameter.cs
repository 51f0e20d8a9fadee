/*
 * Carries a plant's unique id, an unmonitored-commissioning flag and an optional sensor reset with
 * a nullable reset time.
 */
using System;
namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class AddAssetChangeLogParameter
    {
        public string PlantUniqueId { get; set; }

        public bool IsUnmonitoredCommissioning { get; set; }

        public bool ResetSensor { get; set; }

        public DateTime? ResetTimestamp { get; set; }
    }
}
