/*
 * One stored path of a picture, tagged with its PictureSize.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPicturePathDTO : BaseDTO
    {
        public string path { get; set; }
        public PictureSize size { get; set; }
    }
}
