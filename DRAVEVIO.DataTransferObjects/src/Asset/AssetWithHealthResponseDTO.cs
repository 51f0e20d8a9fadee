/*
 * Adds a health status object to the base asset response.
 */
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetWithHealthResponseDTO : AssetResponseDTO
    {
        public HealthStatusDTO healthStatus { get; set; }
    }
}
