/*
 * Describes a condition index status as an enum value plus a string status code and message;
 * ConditionIndex nests one of these.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Status holds the enum's zero value until assigned.
    /// </summary>
    public class ConditionIndexStatusResponse
    {
        /// <summary>
        /// ConditionIndexStatus
        /// </summary>
        public ConditionIndexStatus Status { get; set; }
        /// <summary>
        /// StatusCode
        /// </summary>
        public string StatusCode { get; set; }
        /// <summary>
        /// StatusCodeMessage
        /// </summary>
        public string StatusCodeMessage { get; set; }
    }
}
