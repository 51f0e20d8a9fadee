/*
 * Shared anomaly detection fields: the asset, the creation time, a string key with a decimal
 * value, and free-text description and details. Being abstract, it is only used through its
 * derived request and response types.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.AnomalyDetection
{
    public abstract class AnomalyDetectionBaseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public DateTime createdOn { get; set; }
        public string key { get; set; }
        public decimal value { get; set; }
        public string description { get; set; }
        public string details { get; set; }
    }
}
