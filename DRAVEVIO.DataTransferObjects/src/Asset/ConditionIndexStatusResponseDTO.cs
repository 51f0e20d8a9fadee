/*
 * Status of a condition index as an enum, with a status code and message text.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class ConditionIndexStatusResponseDTO : BaseDTO
    {
        public ConditionIndexStatus status { get; set; }
        public string statusCode { get; set; }
        public string statusCodeMessage { get; set; }
    }
}
