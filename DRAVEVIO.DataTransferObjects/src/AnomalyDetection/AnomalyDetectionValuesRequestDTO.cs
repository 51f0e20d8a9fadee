/*
 * Selects anomaly detection values by two lists: asset IDs and anomaly detection key strings.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AnomalyDetection
{
    public class AnomalyDetectionValuesRequestDTO : BaseDTO
    {
        public IList<int> assetIDs { get; set; }
        public IList<string> anomalyDetectionKeys { get; set; }
    }
}
