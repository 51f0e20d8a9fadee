/*
 * Adds the plant's ID and its industry type name to the fields of the add request.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantResponseDTO : PlantAddRequestDTO
    {
        public int plantID { get; set; }
        public string industryTypeName { get; set; }
    }
}
