/*
 * Exposes the WirelessHART network ID, join key and tag name as typed properties over the
 * key-based storage of SensorFeatureSetBase, reading and writing each one through Get and Set by
 * its feature key. The list constructor passes the base only those requests whose FeatureKey is
 * one of these three keys, so all other features in the input are dropped.
 */
using System.Linq;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class WirelessHartSensorFeatures : SensorFeatureSetBase
    {
        public WirelessHartSensorFeatures()
        {
        }

        public WirelessHartSensorFeatures(IEnumerable<SensorFeatureValueRequest> sensorFeatures)
            : base(sensorFeatures.Where(f => IsWirelessHartFeature(f))) { }

        public double? WHNetworkID
        {
            get => Get<double?>(SensorFeatureConstants.WHNetworkID);
            set => Set(SensorFeatureConstants.WHNetworkID, value);
        }

        public string WHNetworkJoinKey
        {
            get => Get<string>(SensorFeatureConstants.WHNetworkJoinKey);
            set => Set(SensorFeatureConstants.WHNetworkJoinKey, value);
        }

        public string WHNetworkTagName
        {
            get => Get<string>(SensorFeatureConstants.WHNetworkTagName);
            set => Set(SensorFeatureConstants.WHNetworkTagName, value);
        }

        public static bool IsWirelessHartFeature(SensorFeatureValueRequest sensorFeature)
        {
            // The key match is ordinal and case-sensitive, and a null sensorFeature throws
            // NullReferenceException.
            return sensorFeature.FeatureKey == SensorFeatureConstants.WHNetworkID
                || sensorFeature.FeatureKey == SensorFeatureConstants.WHNetworkJoinKey
                || sensorFeature.FeatureKey == SensorFeatureConstants.WHNetworkTagName;
        }
    }
}
