using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    ///     Contains information about assets and configuration established by the system.
    /// </summary>
    public class AssetsMetadata
    {
        /// <summary>
        ///     List of asset types in the system.
        /// </summary>
        public List<AssetTypeMetadata> AssetTypes { set; get; }

        /// <summary>
        ///     List of sensor types in the system
        /// </summary>
        public List<SensorTypeMetadata> SensorTypes { set; get; }

        /// <summary>
        ///     Returns a list of all measurement unit group types in the system.
        /// </summary>
        public List<MeasurementUnitGroupResponse> MeasurementUnitGroups { set; get; }
    }
}
