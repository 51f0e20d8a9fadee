/*
 * Converts WirelessHART network settings between the CoMoOG SDK settings model and
 * WirelessHartSensorFeatures in both directions, copying network ID, join key and tag name across
 * unchanged. Each direction returns null for null input, and the two Map overloads differ only in
 * their parameter type.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart
{
    public class WHSettingsMapperCoMoOG
    {
        /// <summary>
        /// As a feature list every value counts as new; as a settings model it starts unmodified,
        /// so only later edits set IsModifiedFlag.
        /// </summary>
        public WirelessHartSensorFeatures Map(CoMoOGWirelessHartSettings settings, bool asFeatureList)
        {
            if (settings == null)
            {
                return null;
            }

            var features = new WirelessHartSensorFeatures
            {
                WHNetworkID = settings.NetworkId,
                WHNetworkJoinKey = settings.JoinKey,
                WHNetworkTagName = settings.TagName
            };
            features.IsModifiedFlag = asFeatureList;
            return features;
        }

        public CoMoOGWirelessHartSettings Map(WirelessHartSensorFeatures features)
        {
            if (features == null)
            {
                return null;
            }

            return new CoMoOGWirelessHartSettings
            {
                NetworkId = (ushort)(features.WHNetworkID ?? 0),
                JoinKey = features.WHNetworkJoinKey,
                TagName = features.WHNetworkTagName
            };
        }
    }
}
