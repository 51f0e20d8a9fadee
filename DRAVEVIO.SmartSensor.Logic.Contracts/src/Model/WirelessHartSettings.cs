/*
 * Observable WirelessHART network settings seeded from sensor features, with each value stored
 * through ObservableDictionary's Get and Set.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class WirelessHartSettings : ObservableDictionary
    {
        public WirelessHartSettings(WirelessHartSensorFeatures features)
        {
            // A null network ID gives a null Network, and a null features argument throws on this
            // line.
            Network = features.WHNetworkID?.ToString();
            JoinKey = features.WHNetworkJoinKey;
            TagName = features.WHNetworkTagName;
        }

        public string Network
        {
            get => Get<string>();
            set => Set(value);
        }

        public string JoinKey
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TagName
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
