/*
 * Describes an asset type: its ID, name and description, the properties it supports and its
 * measurement types.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetTypeMetadataDTO : BaseDTO
    {
        public int assetTypeID { get; set; }
        public string assetTypeName { get; set; }
        public string assetTypeDescription { get; set; }
        public IList<AssetPropertyMetadataDTO> assetProperties { get; set; }
        public IList<MeasurementTypeDTO> measurementTypes { get; set; }
    }
}
