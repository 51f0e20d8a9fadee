/*
 * Extends AssetTypeDTO with its property definitions and, for each EventLogType, a list of event
 * log subtypes.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class PackageDropAssetTypeDTO : AssetTypeDTO
    {
        public IList<PackageDropAssetPropertyDTO> assetProperties { get; set; }
        public IDictionary<EventLogType, IList<EventLogSubTypeResponseDTO>> eventLogSubTypes { get; set; }
    }
}
