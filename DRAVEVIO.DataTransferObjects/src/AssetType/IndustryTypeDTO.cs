/*
 * An industry type's integer ID and its name.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class IndustryTypeDTO : BaseDTO
    {
        public int industryTypeID { get; set; }
        public string industryTypeName { get; set; }
    }
}
