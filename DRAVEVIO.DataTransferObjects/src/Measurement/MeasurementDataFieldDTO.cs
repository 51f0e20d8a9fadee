/*
 * One value inside a trend entry: a measurement type code, the value as a string, and optional
 * quality index and reason, which are null when absent.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementDataFieldDTO : BaseDTO
    {
        public string measurementTypeCode { get; set; }
        public string value { get; set; }
        public QualityIndex? qualityIndex { get; set; }
        public QualityReason? qualityReason { get; set; }
    }
}
