/*
 * Describes one spare part line: item, part code, product name and quantity.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class SparePartItemDTO : BaseDTO
    {
        public string item { get; set; }
        public string partCode { get; set; }
        public string productName { get; set; }
        public int quantity { get; set; }
    }
}
