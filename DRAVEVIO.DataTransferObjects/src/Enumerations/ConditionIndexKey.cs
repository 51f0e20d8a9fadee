using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enum to define conditon index keys
    /// This is important to keep backward compatible of old condition keys defined in Cloud Core.
    /// Each condition key to have its latest end point.
    /// 0 - Condition Index For Availability
    /// 1 - Condition Index For Reliability
    /// 2 - Condition Index For Environment
    /// 3 - Condition Index For Stress
    /// 4 - Overall Condition Index
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConditionIndexKey
    {
        /// <summary>
        /// Number order matches the listing in the summary above.
        /// </summary>
        ConditionIndexForAvailability = 0
        , ConditionIndexForReliability = 1
        , ConditionIndexForEnvironment = 2
        , ConditionIndexForStress = 3
        , OverallConditionIndex = 4
    }
}
