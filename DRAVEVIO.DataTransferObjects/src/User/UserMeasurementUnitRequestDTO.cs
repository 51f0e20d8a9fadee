/*
 * For one unit group ID, selects a MeasurementUnitStandard and a unit symbol.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserMeasurementUnitRequestDTO : BaseDTO
    {
        public int measurementUnitGroupID { get; set; }
        public MeasurementUnitStandard measurementUnitStandard { get; set; }
        public string measurementUnitSymbol { get; set; }
    }
}
