using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Which features a firmware offers, from the firmware details the config data brought.
    /// </summary>
    public static partial class SensorFeatureUtils
    {
        public static async Task<bool> HasFeatureAsync(SensorType sensorType, string firmwareVersion, string featureKey)
        {
            var details = await DependencyManager.Resolve<FirmwareDetailsRepository>()
                .FindAsync(d => d.SensorType == sensorType && d.FirmwareVersion == firmwareVersion);
            return details?.SensorFeatures?.Any(f => f.FeatureTypeKey == featureKey && f.IsEnabled) == true;
        }
    }
}
