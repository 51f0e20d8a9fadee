/*
 * Turns a motor sensor's measurements response into flat lists of named measurement fields, one
 * list per trend point, by filling in the hooks of a generic base mapper. The overrides give the
 * base the trend list, each point's timestamp, the firmware version and, for one point, its
 * fields. Field layout depends on the firmware version: intermediate vibration KPIs from 5.4.1 on,
 * peak-to-peak plus derived bearing values from 5.3.3, and a clamped current-based bearing
 * condition below that. Every emitted name comes from the nested TrendKeys constants.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Binds the base mapper to the motor response type and its per-point trend type, so each hook
    /// below receives or returns exactly those types.
    /// </summary>
    public class MeasurementsMapperCoMoMotor : MeasurementsMapperBase<CoMoMotorMeasurementsResponse, CoMoMotorTrendData>
    {
        /// <summary>
        /// Upper clamp for kurtosis before it is added to peak-to-peak in BuildBearingKPI; the int
        /// is widened to float by Math.Min, so a kurtosis of 4.7 contributes 3.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Upper clamp for the per-axis current values when firmware is below 5.3.3, where those
        /// values alone make up the bearing condition.
        /// </summary>
        private const float KurtosisMaxValueBelowFW5_3_3 = 35f;
        /// <summary>
        /// Floor for both bearing-condition formulas: it sits in the array whose maximum is taken,
        /// so the condition is never below zero even when every axis is negative.
        /// </summary>
        private const float BearingMinValue = 0;

        /// <summary>
        /// Holds no state of its own; the parameters are only passed on to the base.
        /// </summary>
        public MeasurementsMapperCoMoMotor(IAppParameters appParameters) : base(appParameters)
        { }

        /// <summary>
        /// Builds one point's field list in a fixed order: the common fields first, then the
        /// firmware-specific block. Every firmware branch adds BearingCondition exactly once, while
        /// Bearing_x/y/z appear only from 5.3.3 on and MotorOnOff only when time-index data is
        /// present.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(CoMoMotorTrendData trend, string firmwareVersion)
        {
            // The common fields present for every firmware; cooling is always emitted as the
            // constant string "0", and the CRC field is published under the checksum name.
            var measurements = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                MeasurementDataField.Build(TrendKeys.ChecksumType, trend.CrcField),
                MeasurementDataField.Build(TrendKeys.CoolingType, "0"),
                MeasurementDataField.Build(TrendKeys.LineFrequencyType, trend.LineFrequency),
                MeasurementDataField.Build(TrendKeys.SpeedType, trend.Speed)
            };

            // MotorOnOff is skipped rather than emitted empty when the trend carries no time-index
            // array.
            if (trend.TimeIndexData != null)
                measurements.Add(MeasurementDataField.Build(TrendKeys.MotorOnOffType, GetMotorOnOffBitmask(trend.TimeIndexData)));

            // Versions are compared as parsed version values, not as strings, so "5.10.0" is at or
            // above "5.4.1" when ToVersion parses it component by component.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("5.4.1"))
            {
                // Every field in this branch, including the bearing values built at the end, is
                // read from this one intermediate KPI object.
                CoMoMotorTrendData.MotorIntermediateVibrationKpi vibrationKPI = trend.VibrationKpi;
                // Reuses the Acc_*, Curr_* and PeakToPeak_* names of the older layouts, so those
                // names appear for every firmware while the sources behind them differ by branch.
                measurements.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.TrendDataQualityType, trend.DataHealth),
                    MeasurementDataField.Build(TrendKeys.LineQualityType, trend.LineQuality),
                    MeasurementDataField.Build(TrendKeys.MotorSpeedQualityType, trend.SpeedQuality),
                    MeasurementDataField.Build(TrendKeys.MagneticFluxIntermediateKPIType, trend.MagneticFluxKpi),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSXType, vibrationKPI.RmsAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSYType, vibrationKPI.RmsAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSZType, vibrationKPI.RmsAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSWBType, vibrationKPI.RmsVelWB),
                    MeasurementDataField.Build(TrendKeys.AccXType, vibrationKPI.RmsVelNB.X),
                    MeasurementDataField.Build(TrendKeys.AccYType, vibrationKPI.RmsVelNB.Y),
                    MeasurementDataField.Build(TrendKeys.AccZType, vibrationKPI.RmsVelNB.Z),
                    BuildOverallVibrationKPI(vibrationKPI.RmsVelNB),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationHFType, vibrationKPI.RmsAccelerationHF),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationWBType, vibrationKPI.RmsAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBXType, vibrationKPI.RmsDisplacementNB.X),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBYType, vibrationKPI.RmsDisplacementNB.Y),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBZType, vibrationKPI.RmsDisplacementNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementWBType, vibrationKPI.RmsDisplacementWB),
                    MeasurementDataField.Build(TrendKeys.CurrentXType, vibrationKPI.KurtosisAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CurrentYType, vibrationKPI.KurtosisAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CurrentZType, vibrationKPI.KurtosisAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.KurtosisAccelerationWBType, vibrationKPI.KurtosisAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakXType, vibrationKPI.P2PAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakYType, vibrationKPI.P2PAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakZType, vibrationKPI.P2PAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakAccelerationWBType, vibrationKPI.P2PAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.CrestFactorXType, vibrationKPI.CrestFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CrestFactorYType, vibrationKPI.CrestFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CrestFactorZType, vibrationKPI.CrestFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.CrestFactorAccelerationWBType, vibrationKPI.CrestFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.FormFactorXType, vibrationKPI.FormFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.FormFactorYType, vibrationKPI.FormFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.FormFactorZType, vibrationKPI.FormFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.FormFactorAccelerationWBType, vibrationKPI.FormFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.SkewnessXType, vibrationKPI.SkewenessAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.SkewnessYType, vibrationKPI.SkewenessAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.SkewnessZType, vibrationKPI.SkewenessAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.SkewnessFactorAccelerationWBTypeType, vibrationKPI.SkewenessAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI1Type, vibrationKPI.EarlySpdKpi1),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI2Type, vibrationKPI.EarlySpdKpi2),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI3Type, vibrationKPI.EarlySpdKpi3),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis1Type, vibrationKPI.TimeDomainAnalysis1),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis2Type, vibrationKPI.TimeDomainAnalysis2),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis3Type, vibrationKPI.TimeDomainAnalysis3),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationAplitudeNBType, vibrationKPI.VectorSumof3VibrationAplitudeNB),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationDirectionNBType, vibrationKPI.VectorSumof3VibrationDirectionNB),
                    MeasurementDataField.Build(TrendKeys.SpeedDomainKpiType, vibrationKPI.SpeedDomainKpi),
                    MeasurementDataField.Build(TrendKeys.LineFrequencyKpiType, vibrationKPI.LineFrequencyKpi),
                    MeasurementDataField.Build(TrendKeys.RotorBarPassKpiType, vibrationKPI.RotorBarPassKpi),
                    MeasurementDataField.Build(TrendKeys.BrokenRotorBarKpiType, vibrationKPI.BrokenRotorBarKpi),
                    MeasurementDataField.Build(TrendKeys.BearingKpiType, vibrationKPI.BearingKpi),
                    MeasurementDataField.Build(TrendKeys.DynamicEccentricityKpiType, vibrationKPI.DynamicEccentricityKpi)
                });
                // Bearing values here come from the same narrow-band peak-to-peak and kurtosis
                // values that were just emitted under the PeakToPeak_* and Curr_* names.
                measurements.AddRange(BuildBearingKPI(vibrationKPI.P2PAccelerationNB, vibrationKPI.KurtosisAccelerationNB));
            }
            else
            {
                // Layout for firmware below 5.4.1: broken-bar and eccentricity indexes, per-axis
                // RMS velocity, its overall maximum and per-axis current.
                measurements.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.BrokenBarType, trend.BrokenRotorIndex),
                    MeasurementDataField.Build(TrendKeys.EccentricityType, trend.EccentricityIndex),
                    MeasurementDataField.Build(TrendKeys.AccXType, trend.AccRmsVelocity.X),
                    MeasurementDataField.Build(TrendKeys.AccYType, trend.AccRmsVelocity.Y),
                    MeasurementDataField.Build(TrendKeys.AccZType, trend.AccRmsVelocity.Z),
                    BuildOverallVibrationKPI(trend.AccRmsVelocity),
                    MeasurementDataField.Build(TrendKeys.CurrentXType, trend.Current.X),
                    MeasurementDataField.Build(TrendKeys.CurrentYType, trend.Current.Y),
                    MeasurementDataField.Build(TrendKeys.CurrentZType, trend.Current.Z),
                });

                // From 5.3.3 up to below 5.4.1 the trend also has peak-to-peak values, which allow
                // the full bearing formula.
                if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("5.3.3"))
                {
                    measurements.AddRange(new List<MeasurementDataField>
                    {
                        MeasurementDataField.Build(TrendKeys.PeakToPeakXType, trend.PeakToPeak.X),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakYType, trend.PeakToPeak.Y),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakZType, trend.PeakToPeak.Z)
                    });
                    // The trend's current values fill the kurtosis argument, so each axis is
                    // peak-to-peak plus current clamped at 3.
                    measurements.AddRange(BuildBearingKPI(trend.PeakToPeak, trend.Current));
                }
                else
                {
                    // Without peak-to-peak data the bearing condition is taken from current alone,
                    // each axis clamped at 35.
                    var maximumBearingCurrentAxisX = Math.Min(trend.Current.X, KurtosisMaxValueBelowFW5_3_3);
                    var maximumBearingCurrentAxisY = Math.Min(trend.Current.Y, KurtosisMaxValueBelowFW5_3_3);
                    var maximumBearingCurrentAxisZ = Math.Min(trend.Current.Z, KurtosisMaxValueBelowFW5_3_3);
                    // Worked example: current (40, 12, -3) clamps to (35, 12, -3); the maximum
                    // with the zero floor is 35. With all axes negative the result is 0.
                    var bearingCondition = (new float[] { BearingMinValue, maximumBearingCurrentAxisX, maximumBearingCurrentAxisY, maximumBearingCurrentAxisZ }).Max();
                    measurements.Add(MeasurementDataField.Build(TrendKeys.BearingConditionType, bearingCondition));
                }
            }

            return measurements;
        }

        /// <summary>
        /// A null response yields null rather than an empty sequence.
        /// </summary>
        protected override IEnumerable<CoMoMotorTrendData> GetMeasurementPoints(CoMoMotorMeasurementsResponse measurements)
        {
            return measurements?.Trends;
        }

        /// <summary>
        /// The trend's DateTime is returned unchanged as a long, so it must already be in the
        /// seconds unit the method name gives.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(CoMoMotorTrendData trend)
        {
            return trend.DateTime;
        }

        /// <summary>
        /// The version reported with the measurements wins; the asset's stored version is used only
        /// when the response carries none.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, CoMoMotorMeasurementsResponse measurements)
        {
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        /// <summary>
        /// Emits one character per array element, '1' for a value of exactly 1 and '0' for any
        /// other value, in array order. Example: [1, 0, 2, 1] gives "1001"; an empty array gives an
        /// empty string.
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            return string.Concat(timeIndexData.Select(bit => bit == 1 ? '1' : '0'));
        }

        /// <summary>
        /// Each axis is peak-to-peak plus kurtosis capped at 3, and the condition is the largest
        /// axis floored at 0. Example: peak-to-peak (1.2, 0.5, 2.0) and kurtosis (4.1, 2.5, -1)
        /// give axes (4.2, 3.0, 1.0) and condition 4.2. Negative kurtosis is not floored per axis,
        /// so it lowers that axis.
        /// </summary>
        private List<MeasurementDataField> BuildBearingKPI(AxisData peakToPeak, AxisData kurtosis)
        {
            var bearingAxisX = peakToPeak.X + Math.Min(kurtosis.X, KurtosisMaxValue);
            var bearingAxisY = peakToPeak.Y + Math.Min(kurtosis.Y, KurtosisMaxValue);
            var bearingAxisZ = peakToPeak.Z + Math.Min(kurtosis.Z, KurtosisMaxValue);
            var bearing = (new float[] { BearingMinValue, bearingAxisX, bearingAxisY, bearingAxisZ }).Max();
            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BearingXType, bearingAxisX),
                MeasurementDataField.Build(TrendKeys.BearingYType, bearingAxisY),
                MeasurementDataField.Build(TrendKeys.BearingZType, bearingAxisZ),
                MeasurementDataField.Build(TrendKeys.BearingConditionType, bearing)
            };
        }

        /// <summary>
        /// Overall vibration is the largest of the three axes with no zero floor, unlike the
        /// bearing condition. Example: (0.8, 1.5, 1.1) gives 1.5. Both firmware layouts pass the
        /// same values they emit under Acc_*, so OverallVibration always equals the largest Acc_*
        /// value.
        /// </summary>
        private MeasurementDataField BuildOverallVibrationKPI(AxisData vibrationKPI)
        {
            var overallVibration = Math.Max(vibrationKPI.X, Math.Max(vibrationKPI.Y, vibrationKPI.Z));
            return MeasurementDataField.Build(TrendKeys.OverallVibrationType, overallVibration);
        }

        /// <summary>
        /// String values are the names the mapped fields carry; renaming a constant changes nothing
        /// outside this class, but changing a value changes the emitted field name.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string BrokenBarType = "BrokenBar";
            internal const string AccXType = "Acc_x";
            internal const string AccYType = "Acc_y";
            internal const string AccZType = "Acc_z";
            internal const string SkinTemperatureType = "SkinTemp";
            internal const string EccentricityType = "Eccentricity";
            internal const string OverallVibrationType = "OverallVibration";
            internal const string LineFrequencyType = "LineFrequency";
            internal const string SpeedType = "Speed";
            internal const string CurrentXType = "Curr_x";
            internal const string CurrentYType = "Curr_y";
            internal const string CurrentZType = "Curr_z";
            internal const string ChecksumType = "Checksum";
            /// <summary>
            /// Emitted in every firmware branch, whichever formula produced it.
            /// </summary>
            internal const string BearingConditionType = "BearingCondition";
            internal const string BearingXType = "Bearing_x_Motor";
            internal const string BearingYType = "Bearing_y_Motor";
            internal const string BearingZType = "Bearing_z_Motor";
            internal const string PeakToPeakXType = "PeakToPeak_X_Motor";
            internal const string PeakToPeakYType = "PeakToPeak_Y_Motor";
            internal const string PeakToPeakZType = "PeakToPeak_Z_Motor";
            internal const string CoolingType = "CoolingCondition";
            internal const string MotorOnOffType = "MotorOnOff";
            internal const string KPIHarmonicsX1Type = "KPIHarmonicsX1";
            internal const string KPIHarmonicsX2Type = "KPIHarmonicsX2";
            internal const string KPIHarmonicsX3Type = "KPIHarmonicsX3";
            internal const string KPIHarmonicsX4Type = "KPIHarmonicsX4";
            internal const string KPIHarmonicsX5Type = "KPIHarmonicsX5";
            internal const string KPIHarmonicsY1Type = "KPIHarmonicsY1";
            internal const string KPIHarmonicsY2Type = "KPIHarmonicsY2";
            internal const string KPIHarmonicsY3Type = "KPIHarmonicsY3";
            internal const string KPIHarmonicsY4Type = "KPIHarmonicsY4";
            internal const string KPIHarmonicsY5Type = "KPIHarmonicsY5";
            internal const string KPIHarmonicsZ1Type = "KPIHarmonicsZ1";
            internal const string KPIHarmonicsZ2Type = "KPIHarmonicsZ2";
            internal const string KPIHarmonicsZ3Type = "KPIHarmonicsZ3";
            internal const string KPIHarmonicsZ4Type = "KPIHarmonicsZ4";
            internal const string KPIHarmonicsZ5Type = "KPIHarmonicsZ5";
            internal const string AmplitudeFsType = "AmplitudeFs";
            internal const string TrendDataQualityType = "TrendDataQuality";
            internal const string MotorSpeedQualityType = "MotorSpeedQuality";
            internal const string MagneticFluxIntermediateKPIType = "MagneticFluxIntermediateKPI";
            internal const string VelocityRMSXType = "VelocityRMS_x";
            internal const string VelocityRMSYType = "VelocityRMS_y";
            internal const string VelocityRMSZType = "VelocityRMS_z";
            internal const string VelocityRMSWBType = "VelocityRMSWB";
            internal const string RMSAccelerationWBType = "RMSAccelerationWB";
            internal const string RMSAccelerationHFType = "RMSAccelerationHF";
            internal const string RMSDisplacementNBXType = "RMSDisplacementNB_x";
            internal const string RMSDisplacementNBYType = "RMSDisplacementNB_y";
            internal const string RMSDisplacementNBZType = "RMSDisplacementNB_z";
            internal const string RMSDisplacementWBType = "RMSDisplacementWB";
            internal const string Peak2PeakAccelerationWBType = "Peak2PeakAccelerationWB";
            internal const string CrestFactorXType = "CrestFactor_x";
            internal const string CrestFactorYType = "CrestFactor_y";
            internal const string CrestFactorZType = "CrestFactor_z";
            internal const string CrestFactorAccelerationWBType = "CrestFactorAccelerationWB";
            internal const string KurtosisAccelerationWBType = "KurtosisAccelerationWB";
            internal const string FormFactorXType = "FormFactor_x";
            internal const string FormFactorYType = "FormFactor_y";
            internal const string FormFactorZType = "FormFactor_z";
            internal const string FormFactorAccelerationWBType = "FormFactorAccelerationWB";
            internal const string SkewnessXType = "Skewness_x";
            internal const string SkewnessYType = "Skewness_y";
            internal const string SkewnessZType = "Skewness_z";
            internal const string SkewnessFactorAccelerationWBTypeType = "SkewnessFactorAccelerationWB";
            internal const string EarlySPDKPI1Type = "EarlySPDKPI1";
            internal const string EarlySPDKPI2Type = "EarlySPDKPI2";
            internal const string EarlySPDKPI3Type = "EarlySPDKPI3";
            internal const string MotorTimeDomainAnalysis1Type = "MotorTimeDomainAnalysis1";
            internal const string MotorTimeDomainAnalysis2Type = "MotorTimeDomainAnalysis2";
            internal const string MotorTimeDomainAnalysis3Type = "MotorTimeDomainAnalysis3";
            internal const string VectorSumof3VibrationAplitudeNBType = "VectorSumof3VibrationAplitudeNB";
            internal const string VectorSumof3VibrationDirectionNBType = "VectorSumof3VibrationDirectionNB";
            internal const string LineFrequencyKpiType = "LineFrequencyKpi";
            internal const string SpeedDomainKpiType = "SpeedDomainKpi";
            internal const string RotorBarPassKpiType = "RotorBarPassKpi";
            internal const string BrokenRotorBarKpiType = "BrokenRotorBarKpi";
            /// <summary>
            /// The constant name and the emitted string differ here; the string is what ends up in
            /// the output.
            /// </summary>
            internal const string BearingKpiType = "BearingIntermediateKPI";
            /// <summary>
            /// As with the bearing key, the emitted string differs from the constant name, and only
            /// the string reaches the output.
            /// </summary>
            internal const string DynamicEccentricityKpiType = "DomainEccentricityIntermediateKPI";
            internal const string LineQualityType = "LineQuality";
        }
    }
}
