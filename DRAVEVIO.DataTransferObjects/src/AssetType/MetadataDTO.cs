/*
 * Groups the metadata lists for asset types, sensor types and measurement unit groups in one
 * object; nothing initialises the lists, so each starts as null.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class MetadataDTO : BaseDTO
    {
        public IList<AssetTypeMetadataDTO> assetTypes { get; set; }
        public IList<SensorTypeMetadataDTO> sensorTypes { get; set; }
        public IList<MeasurementUnitGroupResponseDTO> measurementUnitGroups { get; set; }
    }
}
