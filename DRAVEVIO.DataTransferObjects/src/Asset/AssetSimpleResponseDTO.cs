/*
 * Adds only the sensor identifier to the base asset response.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetSimpleResponseDTO : AssetBaseResponseDTO
    {
        public string sensorIdentifier { get; set; }
    }
}
