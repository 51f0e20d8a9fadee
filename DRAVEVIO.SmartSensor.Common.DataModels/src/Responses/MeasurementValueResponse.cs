/*
 * A single reading: an untyped value, an optional creation time and calibration, plus quality
 * index, reason and flag enums.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MeasurementValueResponse
    {
        public object MeasurementValue { get; set; }
        public DateTime? MeasurementCreated { get; set; }
        public double? MeasurementCalibration { get; set; }
        public QualityIndex QualityIndex { get; set; }
        public QualityReason QualityReason { get; set; }
        public QualityFlag QualityFlag { get; set; }
    }
}
