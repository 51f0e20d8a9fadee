using Newtonsoft.Json;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Value set for Quality Index in Conditioning  Measurements
    /// </summary>
    [JsonConverter(typeof(Converters.ForceDefaultJSONConverter))]
    public enum QualityIndex
    {
        /// <summary>
        /// Value corresponds to value being present and correct and normally in operational range
        /// </summary>
        OK = 1,
        /// <summary>
        /// Value corresponds to signal being out of conditioning range
        /// </summary>
        OutOfRange = 2,
        /// <summary>
        /// Value corresponds to value indicating that requested KPI calculation not possible
        /// </summary>
        CannotBeDetermined = 3
    }
}
