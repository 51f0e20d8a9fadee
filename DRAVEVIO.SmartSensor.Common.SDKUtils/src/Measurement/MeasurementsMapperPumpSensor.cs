/*
 * Turns pump sensor trend records into flat lists of named measurement fields, one list per trend,
 * through the generic measurement mapper it extends. The overrides give the base class the
 * response's trends, each trend's timestamp in seconds, and a firmware version that prefers the
 * measurements' own over the asset's. MapMeasurementPoint always emits a common set of vibration,
 * fault-indicator, status and temperature fields. It then adds fields chosen by firmware version:
 * 2.5 and above, 2.4 up to 2.5, and below 2.4 each take their own speed and bearing path. Versions
 * from 2.0 up also get a motor on/off bit string, and every version comparison goes through the
 * ToVersion extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperPumpSensor : MeasurementsMapperBase<PumpSensorMeasurementsResponse, PumpSensorTrend>
    {
        /// <summary>
        /// Upper bound applied to each axis's CurrentX/Y/Z value before it is added to that axis's
        /// peak-to-peak value on firmware 2.5 and above, so one axis adds at most 3 to its
        /// peak-to-peak.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap for the per-axis byte bearing values on firmware below 2.5; a reported 50 is emitted
        /// as 35.
        /// </summary>
        private const byte KurtosisMaxValueBelowFW2_5 = 35;
        /// <summary>
        /// Included as a floor in the maximum for Pump_BearingCondition, so the condition is never
        /// below 0 even when all three axis sums are negative.
        /// </summary>
        private const byte BearingMinValue = 0;

        /// <summary>
        /// Output field keys: the string values, not the constant names, become the emitted field
        /// names, so renaming a constant changes nothing in the output but editing a string does.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccRmsVelX = "AccRmsVel_x";
            internal const string AccRmsVelY = "AccRmsVel_y";
            internal const string AccRmsVelZ = "AccRmsVel_z";
            internal const string BearingX = "Bearing_x";
            internal const string BearingY = "Bearing_y";
            internal const string BearingZ = "Bearing_z";
            internal const string BladeProblem = "BladeProblem";
            internal const string FlowTurbulence = "FlowTurbulence";
            internal const string Looseness = "Looseness";
            internal const string Misalignment = "Misalignment";
            internal const string Cavitation = "Cavitation";
            internal const string Unbalance = "Unbalance";
            internal const string Clogging = "Clogging";
            internal const string PumpStatus = "Pump_Status";
            internal const string PumpOnTime = "Pump_OnTime";
            internal const string OverallAcceleration = "OverallAccelerationVelocity";
            internal const string BearingCondition = "Pump_BearingCondition";
            internal const string PumpTemperature = "PumpTemperature";
            internal const string PumpRunningSpeed = "RunningSpeed";
            internal const string ExternalSpeed = "Motor_RunningSpeed";
            internal const string InternalSpeed = "Pump_RunningSpeed";
            internal const string KurtosisX = "Kurtosis_X";
            internal const string KurtosisY = "Kurtosis_Y";
            internal const string KurtosisZ = "Kurtosis_Z";
            internal const string Peak2PeakX = "PeakToPeak_X_Pump";
            internal const string Peak2PeakY = "PeakToPeak_Y_Pump";
            internal const string Peak2PeakZ = "PeakToPeak_Z_Pump";
            internal const string SyncEnableStatus = "SyncEnableStatus";
            internal const string KPIScanTime = "KPIScanTime";
            internal const string T2TScanAttemps = "T2TScanAttempts";
            internal const string BrownOutCounter = "BrownOutCounter_Pump";
            internal const string DeltaVoltage = "FullStateVoltage_Pump";
            internal const string BatteryVoltage = "ZeroStateVoltage_Pump";
            internal const string OnOffStatus = "MotorOnOff";
        }

        internal static class CumulativeKeys
        {
            internal const string OperatingTimeType = "OperatingTime";
            internal const string NumberOfStartsType = "NrOfStarts";
        }

        public MeasurementsMapperPumpSensor(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Builds the field list for one trend in a fixed order: shared fields, then the
        /// version-specific block, then the motor bitmask, so a field's position depends on the
        /// firmware version. firmwareVersion is parsed with ToVersion up to three times and is not
        /// null-checked here.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(PumpSensorTrend trend,
            string firmwareVersion)
        {   
            // Fields present for every firmware version. OverallAccelerationVelocity is the
            // largest of the three axis RMS values, e.g. X=1.2, Y=3.4, Z=2.0 gives 3.4;
            // PumpTemperature is taken from SkinTemperature.
            var measurementField = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.AccRmsVelX, trend.AccRmsVelX),
                MeasurementDataField.Build(TrendKeys.AccRmsVelY, trend.AccRmsVelY),
                MeasurementDataField.Build(TrendKeys.AccRmsVelZ, trend.AccRmsVelZ),
                MeasurementDataField.Build(TrendKeys.BladeProblem, trend.BladeProb),
                MeasurementDataField.Build(TrendKeys.Cavitation, trend.Cavitation),
                MeasurementDataField.Build(TrendKeys.Clogging, trend.Clogging),
                MeasurementDataField.Build(TrendKeys.FlowTurbulence, trend.FlowTurbulence),
                MeasurementDataField.Build(TrendKeys.Looseness, trend.Looseness),
                MeasurementDataField.Build(TrendKeys.Misalignment, trend.Misalignment),
                MeasurementDataField.Build(TrendKeys.PumpOnTime, trend.PumpOnTime),
                MeasurementDataField.Build(TrendKeys.PumpStatus, trend.PumpStatus),
                MeasurementDataField.Build(TrendKeys.Unbalance, trend.Unbalance),
                MeasurementDataField.Build(
                    TrendKeys.OverallAcceleration,
                    Math.Max(trend.AccRmsVelX, Math.Max(trend.AccRmsVelY, trend.AccRmsVelZ))),
                MeasurementDataField.Build(TrendKeys.PumpTemperature, trend.SkinTemperature)
            };

            // From 2.5 on, the bearing values are derived from the per-axis peak-to-peak and
            // current values instead of being read from BearingX/Y/Z.
            if (firmwareVersion.ToVersion() >= "2.5".ToVersion())
            {
                // Each axis's bearing value is its peak-to-peak plus its current value capped at
                // KurtosisMaxValue, e.g. Peak2PeakX 4.2 with CurrentX 5.1 gives 4.2 + 3 = 7.2,
                // while CurrentX 1.5 gives 5.7.
                var kurtosisX = trend.Peak2PeakX + Math.Min(trend.CurrentX, KurtosisMaxValue);
                var kurtosisY = trend.Peak2PeakY + Math.Min(trend.CurrentY, KurtosisMaxValue);
                var kurtosisZ = trend.Peak2PeakZ + Math.Min(trend.CurrentZ, KurtosisMaxValue);
                // The Kurtosis_* keys carry the raw, uncapped CurrentX/Y/Z values; only the
                // Bearing_* sums use the cap. Pump_BearingCondition is the highest of 0 and the
                // three sums. This block also adds the sync, scan, brown-out, voltage and all
                // three speed fields with no -1 check.
                measurementField.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.KurtosisX, trend.CurrentX),
                    MeasurementDataField.Build(TrendKeys.KurtosisY, trend.CurrentY),
                    MeasurementDataField.Build(TrendKeys.KurtosisZ, trend.CurrentZ),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakX, trend.Peak2PeakX),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakY, trend.Peak2PeakY),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakZ, trend.Peak2PeakZ),
                    MeasurementDataField.Build(TrendKeys.BearingX, kurtosisX),
                    MeasurementDataField.Build(TrendKeys.BearingY, kurtosisY),
                    MeasurementDataField.Build(TrendKeys.BearingZ, kurtosisZ),
                    MeasurementDataField.Build(TrendKeys.BearingCondition,
                        new float[] { BearingMinValue, kurtosisX, kurtosisY, kurtosisZ }.Max()),
                    MeasurementDataField.Build(TrendKeys.SyncEnableStatus, trend.SyncEnableStatus),
                    MeasurementDataField.Build(TrendKeys.KPIScanTime, trend.KPIScanTime),
                    MeasurementDataField.Build(TrendKeys.T2TScanAttemps, trend.T2TScanAttemps),
                    MeasurementDataField.Build(TrendKeys.BrownOutCounter, trend.BrownOutCounter),
                    MeasurementDataField.Build(TrendKeys.DeltaVoltage, trend.FullStateVoltage),
                    MeasurementDataField.Build(TrendKeys.BatteryVoltage, trend.ZeroStateVoltage),
                    MeasurementDataField.Build(TrendKeys.PumpRunningSpeed, trend.PumpRunningSpeed),
                    MeasurementDataField.Build(TrendKeys.InternalSpeed, trend.InternalSpeed),
                    MeasurementDataField.Build(TrendKeys.ExternalSpeed, trend.ExternalSpeed)
                });
            }
            else
            {
                // Firmware 2.4 up to but not including 2.5 emits both speed fields. Each is tagged
                // OutOfRange in quality index and reason when it holds -1, so the value is still
                // sent but marked.
                if(firmwareVersion.ToVersion() >= "2.4".ToVersion())
                {
                    if (IsValidValue(trend.PumpRunningSpeed))
                    {
                        measurementField.Add(MeasurementDataField.Build(TrendKeys.PumpRunningSpeed,
                            trend.PumpRunningSpeed));
                    }
                    else
                    {
                        measurementField.Add(MeasurementDataField.Build(TrendKeys.PumpRunningSpeed,
                            trend.PumpRunningSpeed, QualityIndex.OutOfRange, QualityReason.OutOfRange));
                    }

                    if (IsValidValue(trend.ExternalSpeed))
                    {
                        measurementField.Add(MeasurementDataField.Build(TrendKeys.ExternalSpeed,
                            trend.ExternalSpeed));
                    }
                    else
                    {
                        measurementField.Add(MeasurementDataField.Build(TrendKeys.ExternalSpeed,
                            trend.ExternalSpeed, QualityIndex.OutOfRange, QualityReason.OutOfRange));
                    }
                }
                else
                {
                    // Below 2.4, only RunningSpeed is emitted, with no -1 check and no
                    // Motor_RunningSpeed field.
                    measurementField.Add(MeasurementDataField.Build(TrendKeys.PumpRunningSpeed,
                        trend.PumpRunningSpeed));
                }

                // Below 2.5, bearing values come straight from the trend's byte fields, each
                // capped at 35, and the condition is their maximum; e.g. 12, 50 and 20 become 12,
                // 35 and 20, with condition 35.
                var bearingX = Math.Min(trend.BearingX, KurtosisMaxValueBelowFW2_5);
                var bearingY = Math.Min(trend.BearingY, KurtosisMaxValueBelowFW2_5);
                var bearingZ = Math.Min(trend.BearingZ, KurtosisMaxValueBelowFW2_5);
                var bearingCondition = new byte[] {BearingMinValue, bearingX, bearingY, bearingZ}.Max();

                measurementField.Add(MeasurementDataField.Build(TrendKeys.BearingX, bearingX));
                measurementField.Add(MeasurementDataField.Build(TrendKeys.BearingY, bearingY));
                measurementField.Add(MeasurementDataField.Build(TrendKeys.BearingZ, bearingZ));
                measurementField.Add(MeasurementDataField.Build(TrendKeys.BearingCondition, bearingCondition));
            }

            // Checked apart from the branches above, so every firmware from 2.0 up, including 2.5
            // and above, gets MotorOnOff appended last.
            if (firmwareVersion.ToVersion() >= "2.0".ToVersion())
            {
                measurementField.Add(MeasurementDataField.Build(TrendKeys.OnOffStatus, GetMotorOnOffBitmask(trend.TimeIndexData)));

            }


            return measurementField;
        }

        /// <summary>
        /// Hands the trend list over as-is; no filtering or ordering is done here.
        /// </summary>
        protected override IEnumerable<PumpSensorTrend> GetMeasurementPoints(PumpSensorMeasurementsResponse measurements)
        {
            return measurements.Trends;
        }

        /// <summary>
        /// The trend's DateTime is returned unchanged as the point's timestamp in seconds.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(PumpSensorTrend trend)
        {
            return trend.DateTime;
        }

        /// <summary>
        /// The version inside the measurements response wins, and the asset's version is used only
        /// when that one is null; an empty string is not treated as missing.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, PumpSensorMeasurementsResponse measurements)
        {
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        /// <summary>
        /// Maps each element to one character in the same order: exactly 1 becomes '1' and anything
        /// else '0', so [1, 0, 2, 1] gives "1001" and an empty array gives an empty string.
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            return new string(timeIndexData.Select(bit => bit == 1 ? '1' : '0').ToArray());
        }

        /// <summary>
        /// Treats exactly -1 as the out-of-range marker; every other value, including other
        /// negatives, counts as valid.
        /// </summary>
        private bool IsValidValue(float value)
        {
            return !value.Equals(-1);
        }
    }
}
