/*
 * One measurement of an asset. It holds the measurement type's code, name, precision, unit group,
 * order and data type, along with visibility, editability and calibration flags. It also holds the
 * value, its quality, its health status and its timestamp.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetMeasurementResponseDTO : BaseDTO
    {
        public HealthStatusDTO healthStatus { get; set; }
        public bool isCumulative { get; set; }
        public bool isEditable { get; set; }
        public bool isVisible { get; set; }
        public bool isHealthParameter { get; set; }
        public string measurementTypeCode { get; set; }
        public int measurementTypeID { get; set; }
        public string measurementTypeName { get; set; }
        public int measurementTypePrecision { get; set; }
        public int? measurementTypeUnitGroupID { get; set; }
        public string measurementTypeUnitGroupName { get; set; }
        public int measurementTypeSequenceNo { get; set; }
        /// <summary>
        /// The value is carried as text next to measurementTypeDataType and
        /// measurementTypePrecision, so no numeric type is fixed here.
        /// </summary>
        public string measurementValue { get; set; }
        public bool isCalibrationEnabled { get; set; }
        public double? measurementCalibration { get; set; }
        /// <summary>
        /// Quality is split into three enums: index, reason and flag.
        /// </summary>
        public QualityIndex qualityIndex { get; set; }
        public QualityReason qualityReason { get; set; }
        public QualityFlag qualityFlag { get; set; }
        public DateTime timeStamp { get; set; }
        public string uniqueID { get; set; }
        public string measurementTypeDataType { get; set; }
    }
}
