/*
 * Converts one smart sensor motor measurements response into trend rows of named data fields. The
 * base mapper's Map first calls GetMeasurementPoints and returns null when there are no trends or
 * no asset. For each trend it then reads the trend's own timestamp and calls MapMeasurementPoint
 * together with the firmware version from GetFirmwareVersion. That version string decides which
 * fields a row gets: the 9.3, 9.0 and 8.6 thresholds each unlock more fields, and a trend's
 * HasExtendedKPI flag adds harmonic KPIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Mapper from smart sensor motor trends to Measurements
    /// </summary>
    public class MeasurementsMapperSmartSensor : MeasurementsMapperBase<SmartSensorMeasurementsResponse, SmartSensorTrend>
    {
        /// <summary>
        /// Upper cap on each axis current term in the 9.3-and-later bearing formula; being an int,
        /// Math.Min promotes it to float when comparing with the float currents.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap on each axis current when firmware is below 9.3, so the older bearing condition can
        /// reach at most 35.
        /// </summary>
        private const float KurtosisMaxValueBelowFW9_3 = 35.0f;
        /// <summary>
        /// Floor for the 9.3-and-later bearing condition: the overall value never drops below zero
        /// even if every axis part is negative.
        /// </summary>
        private const float BearingMinValue = 0.0f;

        /// <summary>
        /// Key names for cumulative values, kept separate from the per-trend field names in
        /// TrendKeys.
        /// </summary>
        internal static class CumulativeKeys
        {
            internal const string OperatingTimeType = "Operating";
            internal const string NumberOfStartsType = "NumberOfStarts";
            internal const string TotalEnergyConsumptionType = "TotalEnergyConsumption";
            internal const string StartTimeType = "Start_Time";
            internal const string MotorStatusType = "Motor_Status";
            internal const string PreviousMotorStatusType = "Prev_motor_status";
        }
        
        /// <summary>
        /// Public field names written into each MeasurementDataField, so every consumer sees the
        /// same key for a given reading.
        /// </summary>
        public static class TrendKeys
        {
            public const string BrokenBarType = "BrokenBar";
            public const string OverloadType = "Overload";
            public const string HealthType = "Health";
            public const string SlipType = "Slip";
            public const string AccXType = "Acc_x";
            public const string AccYType = "Acc_y";
            public const string AccZType = "Acc_z";
            public const string BearingXMotor = "Bearing_x_Motor";
            public const string BearingYMotor = "Bearing_y_Motor";
            public const string BearingZMotor = "Bearing_z_Motor";
            public const string SkinTemperatureType = "SkinTemp";
            public const string PowerType = "Power";
            public const string EccentricityType = "Eccentricity";
            public const string OverallVibrationType = "OverallVibration";
            public const string LineFrequencyType = "LineFrequency";
            public const string SpeedType = "Speed";
            public const string SpeedDirection = "RefDirection";
            public const string SpeedCloseness = "RMSSpeedCloseness";
            public const string SpeedQuality = "RMSSpeedQuality";
            public const string CurrentXType = "Curr_x";
            public const string CurrentYType = "Curr_y";
            public const string CurrentZType = "Curr_z";
            public const string Peak2PeakXType = "PeakToPeak_X_Motor";
            public const string Peak2PeakYType = "PeakToPeak_Y_Motor";
            public const string Peak2PeakZType = "PeakToPeak_Z_Motor";
            public const string ChecksumType = "Checksum";
            public const string BearingType = "BearingCondition";
            public const string CoolingType = "CoolingCondition";
            public const string KPIHarmonicsX1Type = "KPIHarmonicsX1";
            public const string KPIHarmonicsX2Type = "KPIHarmonicsX2";
            public const string KPIHarmonicsX3Type = "KPIHarmonicsX3";
            public const string KPIHarmonicsX4Type = "KPIHarmonicsX4";
            public const string KPIHarmonicsX5Type = "KPIHarmonicsX5";
            public const string KPIHarmonicsY1Type = "KPIHarmonicsY1";
            public const string KPIHarmonicsY2Type = "KPIHarmonicsY2";
            public const string KPIHarmonicsY3Type = "KPIHarmonicsY3";
            public const string KPIHarmonicsY4Type = "KPIHarmonicsY4";
            public const string KPIHarmonicsY5Type = "KPIHarmonicsY5";
            public const string KPIHarmonicsZ1Type = "KPIHarmonicsZ1";
            public const string KPIHarmonicsZ2Type = "KPIHarmonicsZ2";
            public const string KPIHarmonicsZ3Type = "KPIHarmonicsZ3";
            public const string KPIHarmonicsZ4Type = "KPIHarmonicsZ4";
            public const string KPIHarmonicsZ5Type = "KPIHarmonicsZ5";
            public const string AmplitudeFsType = "AmplitudeFs";
            public const string BrownOutCounterType = "BrownOutCounter_Motor";
            public const string FullStateVoltageType = "FullStateVoltage_Motor";
            public const string ZeroStateVoltageType = "ZeroStateVoltage_Motor";
            public const string MotorOnOff = "MotorOnOff";
        }
        
        /// <param name="appParameters">
        /// System parameters setup by the App
        /// </param>
        public MeasurementsMapperSmartSensor(IAppParameters appParameters) : base(appParameters)
        {
        }
        
        /// <summary>
        /// Builds a trend's fields in a fixed order: the always-present set, then line frequency
        /// and speed, then optional KPIs, then the bearing fields, then speed quality, then
        /// MotorOnOff. The firmware version is parsed again for each threshold check.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(SmartSensorTrend trend, string firmwareVersion)
        {
            // These 16 fields are emitted for every trend regardless of firmware. OverallVibration
            // is the largest of the three acceleration axes, so accelerations of 0.4, 1.1 and 0.7
            // give 1.1. The cooling field is always the string "0".
            var trendValues = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BrokenBarType, trend.BrokenRotor),
                MeasurementDataField.Build(TrendKeys.OverloadType, trend.Overload),
                MeasurementDataField.Build(TrendKeys.HealthType, trend.Health),
                MeasurementDataField.Build(TrendKeys.SlipType, trend.OperatingSlip),
                MeasurementDataField.Build(TrendKeys.AccXType, trend.AccelerationX),
                MeasurementDataField.Build(TrendKeys.AccYType, trend.AccelerationY),
                MeasurementDataField.Build(TrendKeys.AccZType, trend.AccelerationZ),
                MeasurementDataField.Build(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                MeasurementDataField.Build(TrendKeys.PowerType, trend.InputPower),
                MeasurementDataField.Build(TrendKeys.EccentricityType, trend.Eccentricity),
                MeasurementDataField.Build(TrendKeys.OverallVibrationType, Math.Max(trend.AccelerationX, Math.Max(trend.AccelerationY, trend.AccelerationZ))),
                MeasurementDataField.Build(TrendKeys.CurrentXType, trend.CurrentX),
                MeasurementDataField.Build(TrendKeys.CurrentYType, trend.CurrentY),
                MeasurementDataField.Build(TrendKeys.CurrentZType, trend.CurrentZ),
                MeasurementDataField.Build(TrendKeys.ChecksumType, trend.Crc),
                MeasurementDataField.Build(TrendKeys.CoolingType, "0")
            };

            // A reading of exactly -1 marks a failed measurement. It is still emitted, but flagged
            // as an invalid value so the field set stays stable.
            if (IsValidValue(trend.LineFrequency))
            {
                // A valid reading is built with no quality arguments, so only the invalid branch
                // carries an explicit quality index and reason.
                trendValues.Add(MeasurementDataField.Build(TrendKeys.LineFrequencyType, trend.LineFrequency));
            }
            else
            {
                trendValues.Add(MeasurementDataField.Build(TrendKeys.LineFrequencyType, trend.LineFrequency, QualityIndex.CannotBeDetermined, QualityReason.InvalidValue));
            }

            // Running speed follows the same rule. The test is exact equality, so a value such as
            // -1.0001 counts as valid.
            if (IsValidValue(trend.RunningSpeed))
            {
                trendValues.Add(MeasurementDataField.Build(TrendKeys.SpeedType, trend.RunningSpeed));
            }
            else
            {
                trendValues.Add(MeasurementDataField.Build(TrendKeys.SpeedType, trend.RunningSpeed, QualityIndex.CannotBeDetermined, QualityReason.InvalidValue));
            }
            
            // When the trend carries extended KPIs, 16 more fields are appended: five harmonics
            // for each of the X, Y and Z axes, plus AmplitudeFs.
            if (trend.HasExtendedKPI)
            {
                // Add kpi further information
                trendValues.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsX1Type, trend.KPIHarmonicsX1),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsX2Type, trend.KPIHarmonicsX2),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsX3Type, trend.KPIHarmonicsX3),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsX4Type, trend.KPIHarmonicsX4),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsX5Type, trend.KPIHarmonicsX5),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsY1Type, trend.KPIHarmonicsY1),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsY2Type, trend.KPIHarmonicsY2),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsY3Type, trend.KPIHarmonicsY3),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsY4Type, trend.KPIHarmonicsY4),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsY5Type, trend.KPIHarmonicsY5),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsZ1Type, trend.KPIHarmonicsZ1),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsZ2Type, trend.KPIHarmonicsZ2),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsZ3Type, trend.KPIHarmonicsZ3),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsZ4Type, trend.KPIHarmonicsZ4),
                    MeasurementDataField.Build(TrendKeys.KPIHarmonicsZ5Type, trend.KPIHarmonicsZ5),
                    MeasurementDataField.Build(TrendKeys.AmplitudeFsType, trend.AmplitudeFs)
                });
            }

            // Firmware 9.3 and later derives each bearing part as an axis's peak-to-peak value
            // plus that axis's current capped at 3. For example, Peak2PeakX 1.2 with CurrentX 5
            // gives 1.2 + 3 = 4.2.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("9.3"))
            {
                float bearingYPart = trend.Peak2PeakX + Math.Min(trend.CurrentX, KurtosisMaxValue);
                float bearingXPart = trend.Peak2PeakY + Math.Min(trend.CurrentY, KurtosisMaxValue);
                float bearingZPart = trend.Peak2PeakZ + Math.Min(trend.CurrentZ, KurtosisMaxValue);
                // The condition is the largest of the three parts, floored at BearingMinValue.
                // Parts of -2, -1 and -0.5 therefore give 0.
                float bearingCondition = new[]{BearingMinValue, bearingYPart, bearingXPart, bearingZPart}.Max();
                
                // This branch emits ten fields: the raw peak-to-peak values, the three per-axis
                // bearing parts, the combined condition, and the brown-out and voltage readings.
                trendValues.AddRange(new[]
                {
                    MeasurementDataField.Build(TrendKeys.Peak2PeakXType, trend.Peak2PeakX),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakYType, trend.Peak2PeakY),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakZType, trend.Peak2PeakZ),
                    MeasurementDataField.Build(TrendKeys.BearingXMotor, bearingYPart),
                    MeasurementDataField.Build(TrendKeys.BearingYMotor, bearingXPart),
                    MeasurementDataField.Build(TrendKeys.BearingZMotor, bearingZPart),
                    MeasurementDataField.Build(TrendKeys.BearingType, bearingCondition),
                    MeasurementDataField.Build(TrendKeys.BrownOutCounterType, trend.BrownOutCounter),
                    MeasurementDataField.Build(TrendKeys.FullStateVoltageType, trend.FullStateVoltage),
                    MeasurementDataField.Build(TrendKeys.ZeroStateVoltageType, trend.ZeroStateVoltage),
                });
            }
            else
            {
                // Below 9.3 no peak-to-peak data is used. Each part is just the axis current
                // capped at 35, so a current of 50 contributes 35.
                float bearingYPart = Math.Min(trend.CurrentX, KurtosisMaxValueBelowFW9_3);
                float bearingXPart = Math.Min(trend.CurrentY, KurtosisMaxValueBelowFW9_3);
                float bearingZPart = Math.Min(trend.CurrentZ, KurtosisMaxValueBelowFW9_3);
                // The literal 0 is promoted to float with the other elements, so this is a float
                // maximum floored at zero.
                float bearingCondition = new[]{0, bearingYPart, bearingXPart, bearingZPart}.Max();

                // Only the combined condition is emitted here. Older firmware gets none of the
                // per-axis bearing, peak-to-peak or voltage fields.
                trendValues.Add(MeasurementDataField.Build(TrendKeys.BearingType, bearingCondition));
            }

            // This check is independent of the bearing branch, so firmware 9.1 gets the older
            // bearing condition but still gets these three speed quality fields.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("9.0"))
            {
                trendValues.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.SpeedDirection, trend.SpeedDirection),
                    MeasurementDataField.Build(TrendKeys.SpeedCloseness, trend.SpeedCloseness),
                    MeasurementDataField.Build(TrendKeys.SpeedQuality, trend.SpeedQuality)
                });
            }

            // The null check comes first, so the version is not parsed when no time index data
            // exists. MotorOnOff appears only when both conditions hold.
            if (trend.TimeIndexData != null && StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("8.6"))
                trendValues.Add(MeasurementDataField.Build(TrendKeys.MotorOnOff, GetMotorOnOffBitmask(trend.TimeIndexData)));
            
            return trendValues;
        }

        /// <summary>
        /// The trends collection is handed to the base mapper as is; the base turns a null or empty
        /// collection into a null result.
        /// </summary>
        protected override IEnumerable<SmartSensorTrend> GetMeasurementPoints(SmartSensorMeasurementsResponse measurements) => measurements.Trends;
        protected override long GetMeasurementPointTimestampSeconds(SmartSensorTrend trend) => trend.TimestampSeconds;
        /// <summary>
        /// A version reported in the measurements takes precedence, and the asset's stored version
        /// is used only when that value is null. An empty string is not null, so an empty string is
        /// not replaced.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, SmartSensorMeasurementsResponse measurements) => measurements.FirmwareVersion ?? asset.FirmwareVersion;

        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            // Each entry becomes one character: exactly 1 maps to '1' and any other value maps to
            // '0'. For example, [1, 0, 2, 1] gives "1001", and an empty array gives an empty
            // string.
            string bitmask = string.Concat(timeIndexData.Select(bit => bit == 1 ? '1' : '0'));

            return bitmask;
        }

        /// <summary>
        /// Only an exact -1 is treated as invalid. NaN compares unequal to -1, so a NaN reading
        /// passes as valid.
        /// </summary>
        private bool IsValidValue(float value) => value != -1f;
    }
}
