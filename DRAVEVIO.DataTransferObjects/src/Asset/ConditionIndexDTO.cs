/*
 * One condition index of an asset: its key, its display name and its current status.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class ConditionIndexDTO : BaseDTO
    {
        public ConditionIndexKey conditionIndexKey { get; set; }
        public string conditionIndexName { get; set; }
        public ConditionIndexStatusResponseDTO conditionIndexStatus { get; set; }
    }
}
