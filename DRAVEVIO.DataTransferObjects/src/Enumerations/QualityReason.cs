using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Value set for QualityReason related to Quality flag in Conditioning  Measurements
    /// </summary>
    [JsonConverter(typeof(Converters.ForceDefaultJSONConverter))]
    public enum QualityReason
    {
        /// <summary>
        /// Default Quality Reason
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Value corresponds to signal being above higher measurement limit
        /// (out of conditioning range) - see KPIs for conditioned values - object conditioning
        /// </summary>
        OutOfRange = 1,
        /// <summary>
        /// Value corresponds to signal being out of operational measurement range
        /// </summary>
        OutOfOperationBoundaries = 2,
        /// <summary>
        /// Value corresponds to total familure to measure KPI - also used as related event
        /// </summary>
        InvalidValue = 3,
        /// <summary>
        /// Value corresponds to speed signal not being present in a given time window (motors) - used to signalise data loss for services requiring it (correct denominator setting)
        /// </summary>
        NoSpeed = 4,
        /// <summary>
        /// Value corresponds to low slip - invalid calculations
        /// </summary>
        LowSlip = 5,
        /// <summary>
        /// Value corresponds to no slip - division by 0 in calculation must be avoided
        /// </summary>
        NoSlip = 6,
        /// <summary>
        /// Vibration signal explicitly missing - important to avoid incorrect KPI calculation
        /// </summary>
        NoVibration = 7
    }
}
