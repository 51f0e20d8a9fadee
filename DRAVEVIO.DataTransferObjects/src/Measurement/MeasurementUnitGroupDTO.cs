/*
 * Identifies a unit group by ID and name, and adds a default unit string.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitGroupDTO : BaseDTO
    {
        public int measurementUnitGroupID { get; set; }
        public string measurementUnitGroupName { get; set; }
        public string measurementUnitDefault { get; set; }
    }
}
