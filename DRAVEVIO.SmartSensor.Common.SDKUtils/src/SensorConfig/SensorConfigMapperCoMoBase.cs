/*
 * Maps a CoMo tag configuration to the app's SensorConfigData and back, exposing only the trend
 * interval for editing.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    /// <summary>
    /// The trend interval (minutes) is the measurement interval; the other fields travel in
    /// SensorData so a write keeps them.
    /// </summary>
    public abstract class SensorConfigMapperCoMoBase<T> where T : CoMoTagConfig, new()
    {
        public SensorConfigData Map(T sensorConfig)
        {
            if (sensorConfig == null)
            {
                return null;
            }

            var configData = new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromMinutes(sensorConfig.TrendInterval),
                SensorData = sensorConfig
            };
            // Marks the freshly read config as unmodified.
            configData.IsModifiedFlag = false;
            return configData;
        }

        public T Map(SensorConfigData configData)
        {
            if (configData == null)
            {
                return null;
            }

            // Writes onto the object kept in SensorData, or onto a new default config when there
            // is none.
            var sensorConfig = configData.SensorData as T ?? new T();
            // The cast drops fractions of a minute: 90 seconds gives 1.5 minutes, written as 1.
            // The value must fit in a ushort.
            sensorConfig.TrendInterval = (ushort)configData.MeasurementInterval.TotalMinutes;
            return sensorConfig;
        }
    }
}
