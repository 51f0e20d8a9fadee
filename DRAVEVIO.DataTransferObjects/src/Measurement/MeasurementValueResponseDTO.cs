/*
 * One measured value typed as object, with optional creation time and calibration, plus quality
 * index, reason and flag; unlike in MeasurementDataFieldDTO, the quality enums here are not
 * nullable.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementValueResponseDTO : BaseDTO
    {
        public object measurementValue { get; set; }
        public DateTime? measurementCreated { get; set; }
        public double? measurementCalibration { get; set; }
        public QualityIndex qualityIndex { get; set; }
        public QualityReason qualityReason { get; set; }
        public QualityFlag qualityFlag { get; set; }
    }
}
