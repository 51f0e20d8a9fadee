/*
 * Turns pump-sensor trend records into flat lists of named measurement fields. The field set
 * depends on the sensor firmware version. The class overrides four base-class members: one picks
 * the trend list out of a response, one reads each trend's timestamp, one chooses the firmware
 * version, and one maps a single trend. Three firmware bands are handled in the mapping: 5.4.1 and
 * later, 5.3.3 up to 5.4.1, and below 5.3.3. Each band yields its own axis values and bearing
 * condition, and all three share the same bearing and overall-vibration keys. Helper methods build
 * the motor on/off string, the bearing KPIs and the overall vibration value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using System.Collections;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Specialises the generic base mapper for CoMoPumpMeasurementsResponse, whose trends are
    /// CoMoPumpTrendData items; the class keeps no state of its own beyond the constructor argument
    /// passed to the base.
    /// </summary>
    public class MeasurementsMapperCoMoPump : MeasurementsMapperBase<CoMoPumpMeasurementsResponse, CoMoPumpTrendData>
    {
        /// <summary>
        /// Cap applied to each kurtosis axis in BuildBearingKPI before it is added to the
        /// peak-to-peak value; used for firmware 5.3.3 and later.
        /// </summary>
        private const int KurtosisMaxValue = 3;
        /// <summary>
        /// Cap applied directly to each bearing axis byte on the below-5.3.3 path; being a byte
        /// constant keeps Math.Min in byte arithmetic there.
        /// </summary>
        private const byte KurtosisMaxValueBelowFW5_3_3 = 35; // below version 5.3.3 - api returns this max value 35
        /// <summary>
        /// Floor included in both bearing-condition maxima; on the float path it keeps the
        /// condition at 0 or more when every axis sum is negative.
        /// </summary>
        private const byte BearingMinValue = 0;
        public MeasurementsMapperCoMoPump(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Builds the field list for one trend: nine fields common to every firmware, an optional
        /// motor on/off string, then one of three version-dependent blocks, each ending with a
        /// bearing condition.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(CoMoPumpTrendData trend, string firmwareVersion)
        {
          // Fields sent for every firmware version; SkinTemperature is published under the
          // PumpTemperature key.
          var measurementDataFields = new List<MeasurementDataField>()
            {
                MeasurementDataField.Build("BladeProblem", trend.BladeProb),
                MeasurementDataField.Build("Cavitation", trend.Cavitation),
                MeasurementDataField.Build("Clogging", trend.Clogging),
                MeasurementDataField.Build("FlowTurbulence", trend.FlowTurbulence),
                MeasurementDataField.Build("Looseness", trend.Looseness),
                MeasurementDataField.Build("Misalignment", trend.Misalignment),
                MeasurementDataField.Build("RunningSpeed", trend.RunningSpeed),
                MeasurementDataField.Build("Unbalance", trend.Unbalance),
                MeasurementDataField.Build("PumpTemperature", trend.SkinTemperature)
            };

            // MotorOnOff is added only when time-index data is present, so a null array yields a
            // list without that key rather than an empty string.
            if (trend.TimeIndexData != null)
            {
                measurementDataFields.Add(MeasurementDataField.Build("MotorOnOff", GetMotorOnOffBitmask(trend.TimeIndexData)));
            }

            // The version strings are compared through ToVersion, so "5.10.0" ranks above "5.4.1",
            // which a plain string comparison would not give.
            if (firmwareVersion.ToVersion() >= "5.4.1".ToVersion())
            {
                // All the extended KPIs on this path come from this one object, so it is read once
                // and dereferenced for each field below.
                var vibrationKPIs = trend.VibrationKpi;
                // The AccRmsVel_* keys and the overall value exist on both newer paths; here they
                // are fed from VelocityRmsNB, whereas the older path below uses AccRmsVelocity.
                measurementDataFields.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.TrendDataQualityType, trend.DataHealth),
                    MeasurementDataField.Build("VelocityRMSWB", trend.VelocityRmsWB),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelX, trend.VelocityRmsNB.X),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelY, trend.VelocityRmsNB.Y),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelZ, trend.VelocityRmsNB.Z),
                    BuildOverallVibrationKPI(trend.VelocityRmsNB),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSXType, vibrationKPIs.RmsAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSYType, vibrationKPIs.RmsAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.VelocityRMSZType, vibrationKPIs.RmsAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationHFType, vibrationKPIs.RmsAccelerationHF),
                    MeasurementDataField.Build(TrendKeys.RMSAccelerationWBType, vibrationKPIs.RmsAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBXType, vibrationKPIs.RmsDisplacementNB.X),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBYType, vibrationKPIs.RmsDisplacementNB.Y),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementNBZType, vibrationKPIs.RmsDisplacementNB.Z),
                    MeasurementDataField.Build(TrendKeys.RMSDisplacementWBType, vibrationKPIs.RmsDisplacementWB),
                    MeasurementDataField.Build(TrendKeys.CrestFactorXType, vibrationKPIs.CrestFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.CrestFactorYType, vibrationKPIs.CrestFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.CrestFactorZType, vibrationKPIs.CrestFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.CrestFactorAccelerationWBType, vibrationKPIs.CrestFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.KurtosisX, vibrationKPIs.KurtosisAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.KurtosisY, vibrationKPIs.KurtosisAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.KurtosisZ, vibrationKPIs.KurtosisAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.KurtosisAccelerationWBType, vibrationKPIs.KurtosisAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakXType, vibrationKPIs.P2PAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakYType, vibrationKPIs.P2PAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.PeakToPeakZType, vibrationKPIs.P2PAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.Peak2PeakAccelerationWBType, vibrationKPIs.P2PAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.FormFactorXType, vibrationKPIs.FormFactorAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.FormFactorYType, vibrationKPIs.FormFactorAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.FormFactorZType, vibrationKPIs.FormFactorAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.FormFactorAccelerationWBType, vibrationKPIs.FormFactorAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.SkewnessXType, vibrationKPIs.SkewenessAccelerationNB.X),
                    MeasurementDataField.Build(TrendKeys.SkewnessYType, vibrationKPIs.SkewenessAccelerationNB.Y),
                    MeasurementDataField.Build(TrendKeys.SkewnessZType, vibrationKPIs.SkewenessAccelerationNB.Z),
                    MeasurementDataField.Build(TrendKeys.SkewnessFactorAccelerationWBTypeType, vibrationKPIs.SkewenessAccelerationWB),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI1Type, vibrationKPIs.EarlySpdKpi1),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI2Type, vibrationKPIs.EarlySpdKpi2),
                    MeasurementDataField.Build(TrendKeys.EarlySPDKPI3Type, vibrationKPIs.EarlySpdKpi3),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis1Type, vibrationKPIs.TimeDomainAnalysis1),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis2Type, vibrationKPIs.TimeDomainAnalysis2),
                    MeasurementDataField.Build(TrendKeys.MotorTimeDomainAnalysis3Type, vibrationKPIs.TimeDomainAnalysis3),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationAplitudeNBType, vibrationKPIs.VectorSumof3VibrationAplitudeNB),
                    MeasurementDataField.Build(TrendKeys.VectorSumof3VibrationDirectionNBType, vibrationKPIs.VectorSumof3VibrationDirectionNB),
                    MeasurementDataField.Build(TrendKeys.SpeedHarmonicsVelocityIntermediateKPIsType, vibrationKPIs.SpeedHarmonicsVelocityKpi),
                    MeasurementDataField.Build(TrendKeys.SpeedHarmonicsAccelerationIntermediateKPIsType, vibrationKPIs.SpeedHarmonicsAccelerationKpi),
                    MeasurementDataField.Build(TrendKeys.BearingIntermediateKPIType, vibrationKPIs.BearingKpi)
                });
                // On 5.4.1 and later the bearing KPI combines the narrow-band peak-to-peak and
                // kurtosis axes, with kurtosis capped at 3 per axis.
                measurementDataFields.AddRange(BuildBearingKPI(vibrationKPIs.P2PAccelerationNB, vibrationKPIs.KurtosisAccelerationNB));
            }
            else
            {
                // Firmware below 5.4.1 has no VibrationKpi block, so only the three axis values
                // and their maximum are sent before the bearing handling.
                measurementDataFields.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.AccRmsVelX, trend.AccRmsVelocity.X),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelY, trend.AccRmsVelocity.Y),
                    MeasurementDataField.Build(TrendKeys.AccRmsVelZ, trend.AccRmsVelocity.Z),
                    BuildOverallVibrationKPI(trend.AccRmsVelocity)
                });
                // From 5.3.3 up to but not including 5.4.1, the bearing is computed in the same
                // way as on the newest firmware, but from different inputs.
                if (firmwareVersion.ToVersion() >= "5.3.3".ToVersion())
                {
                    // On this path the Kurtosis_* keys take their values from trend.Current and
                    // the PeakToPeak keys from trend.PeakToPeak; the same two sources feed the
                    // bearing calculation below.
                    measurementDataFields.AddRange(
                       new List<MeasurementDataField>
                       {
                        MeasurementDataField.Build(TrendKeys.KurtosisX, trend.Current.X),
                        MeasurementDataField.Build(TrendKeys.KurtosisY, trend.Current.Y),
                        MeasurementDataField.Build(TrendKeys.KurtosisZ, trend.Current.Z),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakXType, trend.PeakToPeak.X),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakYType, trend.PeakToPeak.Y),
                        MeasurementDataField.Build(TrendKeys.PeakToPeakZType, trend.PeakToPeak.Z)
                       }
                    );

                    // Example: PeakToPeak (1.2, 0.5, 2.0) and Current (4.1, 2.0, 1.0) give
                    // bearings 4.2, 2.5 and 3.0, so the condition is 4.2.
                    measurementDataFields.AddRange(BuildBearingKPI(trend.PeakToPeak, trend.Current));
                }
                else
                {
                    // max value below fw 5.3.3: 35 for each axis
                    // Bearing KPI: MAX(0, MIN(Bearing_x,35), MIN(Bearing_y,35), MIN(Bearing_z,35)).
                    var bearing_x = Math.Min(trend.Bearing.X, KurtosisMaxValueBelowFW5_3_3); // max value 35
                    // Math.Min on two bytes stays a byte, which lets the values go straight into
                    // the byte array below.
                    var bearing_y = Math.Min(trend.Bearing.Y, KurtosisMaxValueBelowFW5_3_3);
                    var bearing_z = Math.Min(trend.Bearing.Z, KurtosisMaxValueBelowFW5_3_3);
                    // Example: Bearing (40, 12, 0) is capped to (35, 12, 0) and gives a condition
                    // of 35. Bytes are never negative, so the 0 floor cannot change the result
                    // here.
                    var bearingCondition = new byte[] { BearingMinValue, bearing_x, bearing_y, bearing_z }.Max(); // max value 35

                    // The literal "Bearing_*" names equal TrendKeys.BearingX/Y/Z, so consumers see
                    // the same bearing keys whatever the firmware.
                    measurementDataFields.AddRange(new List<MeasurementDataField>
                    {
                        MeasurementDataField.Build("Bearing_x", bearing_x), // below or equal max 35
                        MeasurementDataField.Build("Bearing_y", bearing_y), // below or equal max 35
                        MeasurementDataField.Build("Bearing_z", bearing_z), // below or equal max 35
                        MeasurementDataField.Build(TrendKeys.BearingCondition, bearingCondition)
                    });
                }
            }

            // The list is new for each call, so callers may change it without affecting other
            // trends.
            return measurementDataFields;
        }

        /// <summary>
        /// Hands the response's trend collection to the base class unchanged, without filtering or
        /// sorting.
        /// </summary>
        protected override IEnumerable<CoMoPumpTrendData> GetMeasurementPoints(CoMoPumpMeasurementsResponse measurements)
        {
            return measurements.Trends;
        }

        /// <summary>
        /// Returns the trend's DateTime value as is; the member name treats it as a count of
        /// seconds, and no conversion happens here.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(CoMoPumpTrendData trend)
        {
            return trend.DateTime;
        }

        /// <summary>
        /// Prefers the version reported in the measurements response and uses the asset's stored
        /// version only when the response has null; that result then selects the band in
        /// MapMeasurementPoint.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, CoMoPumpMeasurementsResponse measurements)
        {
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        /// <summary>
        /// Encodes the time-index samples as a string of '1' and '0' characters, one per element
        /// and in array order.
        /// </summary>
        private string GetMotorOnOffBitmask(int[] timeIndexData)
        {
            // Only an exact 1 becomes '1'; any other value becomes '0'. For example, [1, 0, 2, 1]
            // gives "1001", and an empty array gives "".
            return string.Join("", timeIndexData.Select(bit => bit == 1 ? '1' : '0'));
        }

        /// <summary>
        /// Adds each axis's peak-to-peak value to its kurtosis, capped at KurtosisMaxValue, and
        /// reports the three axis sums plus their maximum as the bearing condition.
        /// </summary>
        private List<MeasurementDataField> BuildBearingKPI(AxisData peakToPeak, AxisData kurtosis)
        {
            // Only the kurtosis term is capped; the peak-to-peak term is added at full size, so
            // the sum has no upper bound.
            var bearing_x = peakToPeak.X + Math.Min(kurtosis.X, KurtosisMaxValue); // kurtosis capped at 3
            var bearing_y = peakToPeak.Y + Math.Min(kurtosis.Y, KurtosisMaxValue);
            var bearing_z = peakToPeak.Z + Math.Min(kurtosis.Z, KurtosisMaxValue);
            // BearingMinValue widens to 0f, so the condition is the largest axis sum, or 0 when
            // all three sums are negative.
            var bearingCondition = new float[] { BearingMinValue, bearing_x, bearing_y, bearing_z }.Max();
            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.BearingX, bearing_x),
                MeasurementDataField.Build(TrendKeys.BearingY, bearing_y),
                MeasurementDataField.Build(TrendKeys.BearingZ, bearing_z),
                MeasurementDataField.Build(TrendKeys.BearingCondition, bearingCondition)
            };
        }

        /// <summary>
        /// Builds the overall vibration field as the largest of the three axis values; both newer
        /// paths and the older path call it with their own axis source.
        /// </summary>
        private MeasurementDataField BuildOverallVibrationKPI(AxisData vibrationKPI)
        {
            // Example: axes (0.8, 1.5, 1.1) give 1.5, stored under OverallAccelerationVelocity.
            var vibrationKPIValue = Math.Max(vibrationKPI.X, Math.Max(vibrationKPI.Y, vibrationKPI.Z));
            return MeasurementDataField.Build(TrendKeys.OverallAcceleration, vibrationKPIValue);
        }

        /// <summary>
        /// String keys for the emitted fields; several fields in MapMeasurementPoint use literals
        /// with the same text as these constants, so renaming a constant does not rename those
        /// fields.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccRmsVelX = "AccRmsVel_x";
            internal const string AccRmsVelY = "AccRmsVel_y";
            internal const string AccRmsVelZ = "AccRmsVel_z";
            internal const string RunningSpeed = "RunningSpeed";
            internal const string BearingX = "Bearing_x";
            internal const string BearingY = "Bearing_y";
            internal const string BearingZ = "Bearing_z";
            internal const string KurtosisX = "Kurtosis_X";
            internal const string KurtosisY = "Kurtosis_Y";
            internal const string KurtosisZ = "Kurtosis_Z";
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
            /// <summary>
            /// The bearing condition uses this single key on all three firmware paths.
            /// </summary>
            internal const string BearingCondition = "Pump_BearingCondition";
            internal const string PumpTemperature = "PumpTemperature";
            /// <summary>
            /// The peak-to-peak keys carry a "_Pump" suffix, unlike the other per-axis keys here.
            /// </summary>
            internal const string PeakToPeakXType = "PeakToPeak_X_Pump";
            internal const string PeakToPeakYType = "PeakToPeak_Y_Pump";
            internal const string PeakToPeakZType = "PeakToPeak_Z_Pump";
            internal const string MotorOnOffType = "MotorOnOff";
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
            internal const string SpeedHarmonicsVelocityIntermediateKPIsType = "SpeedHarmonicsVelocityIntermediateKPIs";
            internal const string SpeedHarmonicsAccelerationIntermediateKPIsType = "SpeedHarmonicsAccelerationIntermediateKPIs";
            internal const string BearingIntermediateKPIType = "BearingIntermediateKPI";
            internal const string VelocityRMSXType = "VelocityRMS_x";
            internal const string VelocityRMSYType = "VelocityRMS_y";
            internal const string VelocityRMSZType = "VelocityRMS_z";
            /// <summary>
            /// Same text as the "VelocityRMSWB" literal written on the 5.4.1-and-later path.
            /// </summary>
            internal const string VelocityRMSWBType = "VelocityRMSWB";
            /// <summary>
            /// Key for the DataHealth value, which is sent only on firmware 5.4.1 and later.
            /// </summary>
            internal const string TrendDataQualityType = "TrendDataQuality";
        }
    }
}
