/*
 * Flattens one handheld reading into a list of named trend fields by overriding the hooks of the
 * shared measurement mapper base. GetMeasurementPoints wraps the incoming measurement as its only
 * point. MapMeasurementPoint turns that point into key/value fields using the TrendKeys constants.
 * The point's timestamp comes from the current clock, and the firmware version comes from the
 * asset record, not from the reading.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;


namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Both type arguments are the same type, so the measurement data passed in and each point
    /// derived from it are the same object shape.
    /// </summary>
    public class MeasurementsMapperHandheld : MeasurementsMapperBase<HandHeldMeasurement, HandHeldMeasurement>
    {
        /// <summary>
        /// Needs no state of its own; the app parameters are only handed to the base class.
        /// </summary>
        public MeasurementsMapperHandheld(IAppParameters appParameters) : base(appParameters)
        {

        }

        /// <summary>
        /// Builds 33 fields in a fixed order from the one reading. Suffix M1 values go to "nde"
        /// keys, M2 values to "de" keys, and M0 values to keys with no side segment. For example,
        /// RMSVelocityXM1 is stored under "sshh_nde_x_vel_rms". To add a field, add a constant to
        /// TrendKeys and a Build entry here.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(HandHeldMeasurement measurementPoint, string firmwareVersion)
        {

            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.TemperatureDe, measurementPoint.TemperatureDE),
                MeasurementDataField.Build(TrendKeys.TemperatureNde, measurementPoint.TemperatureNDE),
                MeasurementDataField.Build(TrendKeys.OverallVibration, measurementPoint.OverallVibration),

                MeasurementDataField.Build(TrendKeys.VelocityNdeX, measurementPoint.RMSVelocityXM1),
                MeasurementDataField.Build(TrendKeys.VelocityNdeY, measurementPoint.RMSVelocityYM1),
                MeasurementDataField.Build(TrendKeys.VelocityNdeZ, measurementPoint.RMSVelocityZM1),

                MeasurementDataField.Build(TrendKeys.VelocityDeX, measurementPoint.RMSVelocityXM2),
                MeasurementDataField.Build(TrendKeys.VelocityDeY, measurementPoint.RMSVelocityYM2),
                MeasurementDataField.Build(TrendKeys.VelocityDeZ, measurementPoint.RMSVelocityZM2),

                MeasurementDataField.Build(TrendKeys.AccelerationNdeX, measurementPoint.RMSAccelerationXM1),
                MeasurementDataField.Build(TrendKeys.AccelerationNdeY, measurementPoint.RMSAccelerationYM1),
                MeasurementDataField.Build(TrendKeys.AccelerationNdeZ, measurementPoint.RMSAccelerationZM1),

                MeasurementDataField.Build(TrendKeys.AccelerationDeX, measurementPoint.RMSAccelerationXM2),
                MeasurementDataField.Build(TrendKeys.AccelerationDeY, measurementPoint.RMSAccelerationYM2),
                MeasurementDataField.Build(TrendKeys.AccelerationDeZ, measurementPoint.RMSAccelerationZM2),

                MeasurementDataField.Build(TrendKeys.MotorSupplyFrequency, measurementPoint.LineFrequencyM0),
                MeasurementDataField.Build(TrendKeys.MotorSupplyFrequencyNde, measurementPoint.LineFrequencyM1),
                MeasurementDataField.Build(TrendKeys.MotorSupplyFrequencyDe, measurementPoint.LineFrequencyM2),

                MeasurementDataField.Build(TrendKeys.RunningSpeed, measurementPoint.RunningSpeedM0),
                MeasurementDataField.Build(TrendKeys.RunningSpeedNde, measurementPoint.RunningSpeedM1),
                MeasurementDataField.Build(TrendKeys.RunningSpeedDe, measurementPoint.RunningSpeedM2),

                MeasurementDataField.Build(TrendKeys.MotorSupplyFreqQualityNde, measurementPoint.LineFreqCalcQualityM1),
                MeasurementDataField.Build(TrendKeys.MotorSupplyFreqQualityDe, measurementPoint.LineFreqCalcQualityM2),

                MeasurementDataField.Build(TrendKeys.RunningSpeedQualityNde, measurementPoint.RunningSpeedCalcQualityM1),
                MeasurementDataField.Build(TrendKeys.RunningSpeedQualityDe, measurementPoint.RunningSpeedCalcQualityM2),

                MeasurementDataField.Build(TrendKeys.AccelerationHorizontalNde, measurementPoint.AccelerationHorizontalM1),
                MeasurementDataField.Build(TrendKeys.AccelerationHorizontalDe, measurementPoint.AccelerationHorizontalM2),

                MeasurementDataField.Build(TrendKeys.VelocityHorizontalNde, measurementPoint.VelocityHorizontalM1),
                MeasurementDataField.Build(TrendKeys.VelocityHorizontalDe, measurementPoint.VelocityHorizontalM2),

                MeasurementDataField.Build(TrendKeys.HighFrequencyRmsNde, measurementPoint.HighFrequencyRmsM1),
                MeasurementDataField.Build(TrendKeys.HighFrequencyRmsDe, measurementPoint.HighFrequencyRmsM2),

                MeasurementDataField.Build(TrendKeys.HighFrequencyCrestFactorNde, measurementPoint.HighFrequencyCrestFactorM1),
                MeasurementDataField.Build(TrendKeys.HighFrequencyCrestFactorDe, measurementPoint.HighFrequencyCrestFactorM2)
            };
        }

        /// <summary>
        /// A handheld reading carries no series of samples, so the data yields exactly one point,
        /// which is the measurement object itself.
        /// </summary>
        protected override IEnumerable<HandHeldMeasurement> GetMeasurementPoints(HandHeldMeasurement measurementData)
        {
            return new List<HandHeldMeasurement> { measurementData };
        }

        /// <summary>
        /// The point is ignored and the time is taken from DateTime.UtcNow when this runs. Mapping
        /// the same reading twice can therefore give different timestamps, and the result reflects
        /// processing time, not capture time.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(HandHeldMeasurement measurementPoint)
        {
            return DateUtils.GetUtcEpochSecondsFrom(DateTime.UtcNow);
        }

        /// <summary>
        /// The null-conditional returns null instead of throwing when no asset is supplied. The
        /// measurement data is not consulted.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, HandHeldMeasurement measurementData)
        {
            return asset?.FirmwareVersion;
        }

        /// <summary>
        /// Every key starts with "sshh_", and per-side keys add a "de" or "nde" segment after that
        /// prefix. These strings are the field names the mapped data is stored under, so renaming
        /// one changes the key the mapped data is stored under. Being internal, they are visible
        /// within this assembly, not only to this mapper.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string TemperatureDe = "sshh_de_SkinTemp";
            internal const string TemperatureNde = "sshh_nde_SkinTemp";
            internal const string OverallVibration = "sshh_OverallVibration";

            internal const string VelocityDeX = "sshh_de_x_vel_rms";
            internal const string VelocityDeY = "sshh_de_y_vel_rms";
            internal const string VelocityDeZ = "sshh_de_z_vel_rms";

            internal const string VelocityNdeX = "sshh_nde_x_vel_rms";
            internal const string VelocityNdeY = "sshh_nde_y_vel_rms";
            internal const string VelocityNdeZ = "sshh_nde_z_vel_rms";

            /// <summary>
            /// The horizontal keys use an "h" axis segment in the same pattern as the x, y and z
            /// keys.
            /// </summary>
            internal const string VelocityHorizontalDe = "sshh_de_h_vel_rms";
            internal const string VelocityHorizontalNde = "sshh_nde_h_vel_rms";

            internal const string AccelerationDeX = "sshh_de_x_acc_rms";
            internal const string AccelerationDeY = "sshh_de_y_acc_rms";
            internal const string AccelerationDeZ = "sshh_de_z_acc_rms";

            internal const string AccelerationNdeX = "sshh_nde_x_acc_rms";
            internal const string AccelerationNdeY = "sshh_nde_y_acc_rms";
            internal const string AccelerationNdeZ = "sshh_nde_z_acc_rms";

            internal const string AccelerationHorizontalDe = "sshh_de_h_acc_rms";
            internal const string AccelerationHorizontalNde = "sshh_nde_h_acc_rms";

            /// <summary>
            /// The key without a side segment receives the M0 line frequency, and the de and nde
            /// variants receive M2 and M1.
            /// </summary>
            internal const string MotorSupplyFrequency = "sshh_LineFrequency";
            internal const string MotorSupplyFrequencyDe = "sshh_de_LineFrequency";
            internal const string MotorSupplyFrequencyNde = "sshh_nde_LineFrequency";

            /// <summary>
            /// Running speed follows the same three-way split as line frequency: M0, then M2 for de
            /// and M1 for nde.
            /// </summary>
            internal const string RunningSpeed = "sshh_Speed";
            internal const string RunningSpeedDe = "sshh_de_Speed";
            internal const string RunningSpeedNde = "sshh_nde_Speed";

            /// <summary>
            /// The quality keys exist only per side, with no unsuffixed counterpart, matching the
            /// M1 and M2 quality values that MapMeasurementPoint reads.
            /// </summary>
            internal const string MotorSupplyFreqQualityDe = "sshh_de_FreqCalcQuality";
            internal const string MotorSupplyFreqQualityNde = "sshh_nde_FreqCalcQuality";

            internal const string RunningSpeedQualityDe = "sshh_de_SpeedCalcQuality";
            internal const string RunningSpeedQualityNde = "sshh_nde_SpeedCalcQuality";

            /// <summary>
            /// The high-frequency RMS and crest factor keys come in de and nde pairs, filled from
            /// the M2 and M1 values.
            /// </summary>
            internal const string HighFrequencyRmsDe = "sshh_de_HF_RMS";
            internal const string HighFrequencyRmsNde = "sshh_nde_HF_RMS";

            internal const string HighFrequencyCrestFactorDe = "sshh_de_HF_CrestFactor";
            internal const string HighFrequencyCrestFactorNde = "sshh_nde_HF_CrestFactor";
        }
    }
}
