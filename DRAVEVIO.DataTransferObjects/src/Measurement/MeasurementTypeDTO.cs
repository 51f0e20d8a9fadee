/*
 * Describes a measurement type by numeric ID, code and name, together with its precision, unit
 * group and sequence number.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementTypeDTO : BaseDTO
    {
        public int measurementTypeID { get; set; }
        public string measurementTypeCode { get; set; }
        public string measurementTypeName { get; set; }
        public int measurementTypePrecision { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public int measurementTypeSequenceNo { get; set; }
    }
}
