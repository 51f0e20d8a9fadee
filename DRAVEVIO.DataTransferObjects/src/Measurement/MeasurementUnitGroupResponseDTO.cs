/*
 * A unit group given by ID and name, with the units in it, each carrying a symbol, a standard and
 * a conversion rate.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitGroupResponseDTO : BaseDTO
    {
        public int measurementUnitGroupID { get; set; }
        public string measurementUnitGroupName { get; set; }
        public IList<MeasurementUnitResponseDTO> measurementUnits { get; set; }
    }
}
