/*
 * Holds the values of one measurement type; the type's ID, precision and name appear once here and
 * not on each value.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementsResponseDTO : BaseDTO
    {
        public int measurementTypeID { get; set; }
        public int measurementTypePrecision { get; set; }
        public string measurementTypeName { get; set; }
        public IList<MeasurementValueResponseDTO> measurements { get; set; }
    }
}
