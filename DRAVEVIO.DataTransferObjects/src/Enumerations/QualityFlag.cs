using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Value set for Quality flag in Conditioning  Measurements
    /// </summary>
    [JsonConverter(typeof(Converters.ForceDefaultJSONConverter))]
    public enum QualityFlag
    {
        /// <summary>
        /// Corresponds to wrong value
        /// </summary>
        Wrong = -1,
        /// <summary>
        /// Value corresponds to signal being above higher measurement limit
        /// (out of conditioning range) - see KPIs for conditioned values - object conditioning
        /// </summary>
        [QualityProperties(QualityIndex.OutOfRange, QualityReason.OutOfRange, true)]
        OutOfRange = 1,
        /// <summary>
        /// Value corresponds to signal being out of operational measurement range
        /// </summary>
        [QualityProperties(QualityIndex.OutOfRange, QualityReason.OutOfOperationBoundaries, true)]
        OutOfOperationBoundaries = 2,
        /// <summary>
        /// Value corresponds to value indicating that requested KPI calculation not possible (including signal being in valid limits)
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.Undefined, true)]
        UnableToCalculate = 3,
        /// <summary>
        /// Value corresponds to total familure to measure KPI - also used as related event
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.InvalidValue, false)]
        UnableToMeasure_Invalid = 4,
        /// <summary>
        /// Value corresponds to speed signal not being present in a given time window (motors) - used to signalise data loss for services requiring it (correct denominator setting)
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.NoSpeed, false)]
        UnableToMeasure_NoSpeed = 5,
        /// <summary>
        /// Value corresponds to low slip - invalid calculations
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.LowSlip, false)]
        UnableToCalculate_LowSlip = 6,
        /// <summary>
        /// Value corresponds to no slip - division by 0 in calculation must be avoided
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.NoSlip, true)]
        UnableToCalculate_NoSlip = 7,
        /// <summary>
        /// Vibration signal explicitly missing - important to avoid incorrect KPI calculation
        /// </summary>
        [QualityProperties(QualityIndex.CannotBeDetermined, QualityReason.NoVibration, false)]
        UnableToMeasure_NoVibration = 8,
        /// <summary>
        /// Value corresponds to value being present and correct and normally in operational range
        /// </summary>
        [QualityProperties(QualityIndex.OK, QualityReason.Undefined,false)]
        Normal = 9
    }
}
