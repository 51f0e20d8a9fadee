/*
 * Body of a request that uploads an asset picture; fileContent carries the content as a string.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPictureRequestDTO : BaseDTO
    {
        public string uniqueId { get; set; }
        public string fileContent { get; set; }
        public AssetPictureType pictureType { get; set; }
    }
}
