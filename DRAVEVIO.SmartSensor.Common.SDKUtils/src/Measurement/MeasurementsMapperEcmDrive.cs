/*
 * Turns each drive record of a drive measurements response into a fixed list of twelve named
 * storage fields for the generic base mapper. The overrides give the base the records to walk,
 * each record's timestamp, a firmware version read from the asset, and the field list for one
 * record. The field list is the same for every record, whatever firmware value is passed in. The
 * nested key constants repeat the field names used when the list is built.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Maps drive records to storage fields; the drive field set does not depend on firmware
    /// version.
    /// </summary>
    public class MeasurementsMapperEcmDrive : MeasurementsMapperBase<EcmDriveMeasurementsResponse, EcmDriveRecord>
    {
        public MeasurementsMapperEcmDrive(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Builds a new list on each call and never reads firmwareVersion, so every record yields
        /// the same twelve keys in the same order.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(EcmDriveRecord trend, string firmwareVersion)
        {
            // Several storage names differ from the record properties they read: AmbTemperature is
            // stored as DriveControlBoardTemperature, MotorOutputSpeed as EstimatedSpeed and
            // DigitalInputStatus as DIStatusWord, while DriveStatus is cast to int before it is
            // stored.
            var trendDataFields = new List<MeasurementDataField>
            {
                MeasurementDataField.Build("DriveModuleTemperature", trend.DriveTemperature),
                MeasurementDataField.Build("DriveControlBoardTemperature", trend.AmbTemperature),
                MeasurementDataField.Build("DCBusRippleVoltage", trend.DcBusRippleVoltage),
                MeasurementDataField.Build("DIStatusWord", trend.DigitalInputStatus),
                MeasurementDataField.Build("DCBusVoltage", trend.DcBusVoltage),
                MeasurementDataField.Build("EstimatedSpeed", trend.MotorOutputSpeed),
                MeasurementDataField.Build("OutputVoltage", trend.MotorOutputVoltage),
                MeasurementDataField.Build("OutputFrequency", trend.MotorOutputFrequency),
                MeasurementDataField.Build("MotorTorque", trend.MotorOutputTorque),
                MeasurementDataField.Build("MotorPower", trend.MotorOutputPower),
                MeasurementDataField.Build("ECMDriveStatus", (int)trend.DriveStatus),
                MeasurementDataField.Build("DriveStatusErrorCode", trend.DriveStatusErrorCode),
            };
            return trendDataFields;
        }

        /// <summary>
        /// Returns the response's Records as they are, so a null response throws here, and a null
        /// Records value is passed on unchanged.
        /// </summary>
        protected override IEnumerable<EcmDriveRecord> GetMeasurementPoints(EcmDriveMeasurementsResponse measurements) => measurements.Records;

        /// <summary>
        /// The record's Timestamp is passed through with no unit conversion.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(EcmDriveRecord trend) => trend.Timestamp;

        /// <summary>
        /// Firmware comes only from the asset and is null when the asset is null;
        /// MapMeasurementPoint ignores it here, so a missing asset does not fail mapping.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, EcmDriveMeasurementsResponse measurements) => asset?.FirmwareVersion;

        /// <summary>
        /// These keys repeat the literals used in MapMeasurementPoint; a renamed field must be
        /// changed in both places.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string DriveModuleTemperature = "DriveModuleTemperature";
            internal const string DriveControlBoardTemperature = "DriveControlBoardTemperature";
            internal const string DCBusRippleVoltage = "DCBusRippleVoltage";
            internal const string DIStatusWord = "DIStatusWord";
            internal const string DCBusVoltage = "DCBusVoltage";
            internal const string EstimatedSpeed = "EstimatedSpeed";
            internal const string OutputVoltage = "OutputVoltage";
            internal const string OutputFrequency = "OutputFrequency";
            internal const string MotorTorque = "MotorTorque";
            internal const string MotorPower = "MotorPower";
            /// <summary>
            /// This key holds the DriveStatus value cast to int, not the name of the status.
            /// </summary>
            internal const string ECMDriveStatus = "ECMDriveStatus";
            internal const string DriveStatusErrorCode = "DriveStatusErrorCode";
        }
    }
}
