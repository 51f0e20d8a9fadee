/*
 * One asset picture with its type, an optional timestamp and a path for each stored size.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPictureResponseDTO : BaseDTO
    {
        public string uniqueId { get; set; }
        public AssetPictureType pictureType { get; set; }
        public DateTime? timestamp { get; set; }
        public IList<AssetPicturePathDTO> picturePath { get; set; }
    }
}
