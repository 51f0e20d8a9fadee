/*
 * Concrete request type that declares no fields beyond the inherited anomaly detection base.
 */
namespace DRAVEVIO.DataTransferObjects.AnomalyDetection
{
    public class AnomalyDetectionAddRequestDTO : AnomalyDetectionBaseDTO
    {
    }
}
