/*
 * Handles speed synchronization for pump sensors. The shared base runs the job and asks this class
 * for three things: the support check, the feature request built from the job parameters, and the
 * pump role.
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

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
    /// <summary>
    /// Synchronizes a pump sensor's speed with its master motor sensor; on success the pump reports
    /// the master's MAC and identifier.
    /// </summary>
    public class SetSynchronizationPumpSensorJob : SetSynchronizationSmartSensorJobBase
    {
        /// <summary>
        /// Builds the speed-sync feature request from the asset and the master sensor data.
        /// </summary>
        private readonly FeatureFactoryPump _featureFactory;

        public SetSynchronizationPumpSensorJob(ILocalization localization, IPopupManager popup, FeatureFactoryPump featureFactory)
            : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// Supported only when the feature list for this sensor type and firmware version includes
        /// EnableSpeedSync.
        /// </summary>
        public override Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion) =>
            SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, SensorFeatureConstants.EnableSpeedSync);

        /// <summary>
        /// Takes the asset and the master MAC and identifier from the current job parameters, so
        /// each run builds its own request.
        /// </summary>
        protected override SensorFeatureRequest BuildSynchronizationFeature() =>
            _featureFactory.BuildSyncSpeedFeature(Parameter.Asset, Parameter.MasterSensorMAC, Parameter.MasterSensorIdentifier);

        /// <summary>
        /// Marks this sensor as the pump side of the synchronization.
        /// </summary>
        protected override SpeedSyncSensorType GetSensorType() => SpeedSyncSensorType.Pump;
    }
}
