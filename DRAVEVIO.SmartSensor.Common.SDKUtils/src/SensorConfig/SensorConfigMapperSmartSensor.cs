/*
 * Maps a SmartSensor tag configuration to SensorConfigData and back, with the measurement interval
 * as the only edited value.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    /// <summary>
    /// The measurement interval (minutes) is edited; the Bluetooth settings travel in SensorData.
    /// </summary>
    public class SensorConfigMapperSmartSensor
    {
        public SensorConfigData Map(SmartSensorTagConfig sensorConfig)
        {
            if (sensorConfig == null)
            {
                return null;
            }

            var configData = new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromMinutes(sensorConfig.MeasurementInterval),
                SensorData = sensorConfig
            };
            configData.IsModifiedFlag = false;
            return configData;
        }

        public SmartSensorTagConfig Map(SensorConfigData configData)
        {
            if (configData == null)
            {
                return null;
            }

            // Writes onto the object kept in SensorData so the Bluetooth settings survive, or onto
            // a new default config when there is none.
            var sensorConfig = configData.SensorData as SmartSensorTagConfig ?? new SmartSensorTagConfig();
            // The cast drops fractions of a minute, so 2.5 minutes is written as 2; the value must
            // fit in a ushort.
            sensorConfig.MeasurementInterval = (ushort)configData.MeasurementInterval.TotalMinutes;
            return sensorConfig;
        }
    }
}
