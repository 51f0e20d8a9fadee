/*
 * Holds what every job parameter shares: the sensor, given on its own or through its asset, and
 * two switches that start out on.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public abstract class SdkJobParameterBase
    {
        /// <summary>
        /// WithoutAsset wins when set; otherwise the asset serves as the sensor info, and with
        /// neither set this is null.
        /// </summary>
        public ISensorInformation SensorInfo => WithoutAsset ?? Asset;

        public AssetExtendedResponse Asset { get; set; }

        public ISensorInformation WithoutAsset { get; set; }

        public bool ShowPopups { get; set; } = true;

        public bool AutoConnectionClose { get; set; } = true;
    }
}
