/*
 * Adds a bearing part number to the shared bearing geometry fields.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class BearingDataRequestDTO : BearingDataBaseDTO
    {
        public string bearingPartNumber { get; set; }
    }
}
