/*
 * Holds one measurement of an asset together with its measurement-type metadata (code, name,
 * precision, unit group, sequence number), quality indicators, health status and timestamp. Every
 * property reads and writes through the inherited Get and Set of ObservableDictionary rather than
 * its own backing field, so storage and any change notification happen in that base class.
 * AssetSensorResponse keeps a list of these in its Measurements property.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetMeasurementResponse : ObservableDictionary
    {
        /// <summary>
        /// HealthStatus here resolves to the class in this Responses namespace, because types of
        /// the enclosing namespace are found before same-named types brought in by the Enums using
        /// directive.
        /// </summary>
        public HealthStatus HealthStatus
        {
            get { return Get<HealthStatus>(); }
            set { Set(value); }
        }
        public bool IsCumulative
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        public bool IsEditable
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        public bool IsVisible
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        public bool IsHealthParameter
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        public string MeasurementTypeCode
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public int MeasurementTypeID
        {
            get { return Get<int>(); }
            set { Set(value); }
        }
        public string MeasurementTypeName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public int MeasurementTypePrecision
        {
            get { return Get<int>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Nullable, so a measurement type with no unit group can be told apart from one whose
        /// group ID is 0.
        /// </summary>
        public int? MeasurementTypeUnitGroupID
        {
            get { return Get<int?>(); }
            set { Set(value); }
        }
        public string MeasurementTypeUnitGroupName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public int MeasurementTypeSequenceNo
        {
            get { return Get<int>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Held as a string whatever the measurement's kind; the declared data type travels
        /// separately in MeasurementTypeDataType.
        /// </summary>
        public string MeasurementValue
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public bool IsCalibrationEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Nullable, so an absent calibration is distinguishable from a calibration of 0.0; it sits
        /// beside the IsCalibrationEnabled flag.
        /// </summary>
        public double? MeasurementCalibration
        {
            get { return Get<double?>(); }
            set { Set(value); }
        }
        public QualityIndex QualityIndex
        {
            get { return Get<QualityIndex>(); }
            set { Set(value); }
        }
        public QualityReason QualityReason
        {
            get { return Get<QualityReason>(); }
            set { Set(value); }
        }
        public QualityFlag QualityFlag
        {
            get { return Get<QualityFlag>(); }
            set { Set(value); }
        }
        public DateTime TimeStamp
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Unique ID of measurement
        /// </summary>
        public string UniqueID
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public string MeasurementTypeDataType
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
