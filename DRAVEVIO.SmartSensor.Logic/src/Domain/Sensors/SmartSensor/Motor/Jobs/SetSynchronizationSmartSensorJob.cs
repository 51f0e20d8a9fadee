/*
 * Fits the shared set-synchronization job to the motor sensor: support follows the speed-sync
 * feature table for the sensor type and firmware, the request comes from the feature factory with
 * the asset and the Enable flag, and the base is told the motor is the side being set.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    /// <summary>
    /// Turns speed synchronization on or off on a motor sensor, the master of its pump sensors; on
    /// success the motor reports whether the sync is enabled.
    /// </summary>
    public class SetSynchronizationSmartSensorJob : SetSynchronizationSmartSensorJobBase
    {
        private readonly FeatureFactorySmartSensor _featureFactory;

        public SetSynchronizationSmartSensorJob(ILocalization localization, IPopupManager popup, FeatureFactorySmartSensor featureFactory)
            : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// A firmware version without the EnableSpeedSync feature reports the job unsupported.
        /// </summary>
        public override Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion) =>
            SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, SensorFeatureConstants.EnableSpeedSync);

        /// <summary>
        /// Reads Parameter.Asset rather than SensorInfo, so this job expects an asset in its
        /// parameter.
        /// </summary>
        protected override SensorFeatureRequest BuildSynchronizationFeature() =>
            _featureFactory.BuildSyncSpeedFeature(Parameter.Asset, Parameter.Enable);

        protected override SpeedSyncSensorType GetSensorType() => SpeedSyncSensorType.Motor;
    }
}
