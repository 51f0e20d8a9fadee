/*
 * Adds the unit group's name to the request fields.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserMeasurementUnitResponseDTO : UserMeasurementUnitRequestDTO
    {
        public string measurementUnitGroupName { get; set; }
    }
}
