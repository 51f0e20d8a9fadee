/*
 * Adds display names for the asset and the key to the base anomaly fields.
 */
namespace DRAVEVIO.DataTransferObjects.AnomalyDetection
{
    public class AnomalyDetectionResponseDTO : AnomalyDetectionBaseDTO
    {
        public string assetName { get; set; }
        public string keyName { get; set; }
    }
}
