/*
 * Pulls the CoMo calibration constants out of the sensor's stored property list by key and parses
 * each as a float; the result is null when none of them could be read.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings
{
    public class CommissioningSettingsMapperCoMo
    {
        /// <summary>
        /// Returns null (not supported) when the sensor properties hold none of the calibration
        /// constants.
        /// </summary>
        public CoMoCalibrationData Map(IList<SensorPropertyValueResponse> sensorProperties)
        {
            // Each constant is read on its own, so a partial set still yields an object with only
            // the missing ones null.
            var calibrationData = new CoMoCalibrationData
            {
                BatteryVoltageConstant = GetValue(sensorProperties, SensorPropertyConstants.BatteryVoltageOffset),
                CPUTemperatureOffset = GetValue(sensorProperties, SensorPropertyConstants.CPUTemperatureOffset),
                MEMSAccelerometerConstant = GetValue(sensorProperties, SensorPropertyConstants.MEMSAccelerometerZOffset),
                PiezoAccelerometerConstant = GetValue(sensorProperties, SensorPropertyConstants.PiezoAccelerometerOffset)
            };

            return calibrationData.BatteryVoltageConstant == null && calibrationData.CPUTemperatureOffset == null
                && calibrationData.MEMSAccelerometerConstant == null && calibrationData.PiezoAccelerometerConstant == null
                ? null
                : calibrationData;
        }

        private static float? GetValue(IEnumerable<SensorPropertyValueResponse> sensorProperties, string key)
        {
            // With duplicate keys the first matching property wins.
            var value = sensorProperties?.FirstOrDefault(p => p.PropertyKey == key)?.PropertyValue;
            // Invariant culture makes "1.5" parse as 1.5 on any device locale; "1,5", an empty or
            // missing value, or a null list all give null.
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : (float?)null;
        }
    }
}
