/*
 * Two-way contract converting between a sensor's power saving settings type and the app's
 * PowerSavingConfig.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving.Base
{
    public interface IPowerSavingConfigMapper<T>
    {
        PowerSavingConfig Map(T sensorConfig);

        T Map(PowerSavingConfig powerSavingConfig);
    }
}
