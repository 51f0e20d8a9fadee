using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SetAssetMountingViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Whether the sensor type's commissioning asks for the asset's mounting.
        /// </summary>
        public static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.ResolveKeyed<ISensorCommissioning>(sensorTypeKey)?.IsMountingSettingsEnabled == true;
        }
    }
}
