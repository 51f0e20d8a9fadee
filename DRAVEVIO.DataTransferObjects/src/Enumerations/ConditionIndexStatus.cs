/*
 * Ranks condition from Good (1) to Poor (3), with 0 for unknown and -1 for not applicable.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConditionIndexStatus
    {
        /// <summary>
        /// Gives the -1 member a readable label that contains a space.
        /// </summary>
        [DisplayName("Not Applicable")]
        NotApplicable = -1,
        Unknown = 0,
        Good = 1,
        Tolerable = 2,
        Poor = 3
    }
}
