/*
 * Body of a request that adds one label value to an asset.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetLabelAddRequestDTO : BaseDTO
    {
        public string labelValue { get; set; }
    }
}
