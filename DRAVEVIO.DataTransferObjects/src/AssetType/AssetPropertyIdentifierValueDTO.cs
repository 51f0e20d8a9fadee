/*
 * A property value as a string, with an optional integer ID.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetPropertyIdentifierValueDTO : BaseDTO
    {
        public int? id { get; set; }
        public string value { get; set; }
    }
}
