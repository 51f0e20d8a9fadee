/*
 * Pairs a condition index key and name with a nested ConditionIndexStatusResponse, which holds the
 * status enum plus code and message strings.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// ConditionIndexStatus is a reference and stays null until assigned.
    /// </summary>
    public class ConditionIndex
    {
        /// <summary>
        /// ConditionIndexKey
        /// </summary>
        public string ConditionIndexKey { get; set; }
        /// <summary>
        /// ConditionIndexName
        /// </summary>
        public string ConditionIndexName { get; set; }
        /// <summary>
        /// ConditionIndexStatus
        /// </summary>
        public ConditionIndexStatusResponse ConditionIndexStatus { get; set; }
    }
}
