/*
 * A property value to set, typed as object so any serialisable value fits.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPropertyValueRequestDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public object assetPropertyValue { get; set; }
    }
}
