/*
 * A manufacturer's integer ID and its name.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class ManufacturerDTO : BaseDTO
    {
        public int manufacturerID { get; set; }
        public string manufacturerName { get; set; }
    }
}
