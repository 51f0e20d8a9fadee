/*
 * Pairs an AssetHealthStatus code with a color string, and is nested in plant responses through
 * PlantWithHealthResponseDTO.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class HealthStatusDTO : BaseDTO
    {
        public AssetHealthStatus healthCode { get; set; }
        public string healthColor { get; set; }
    }
}
