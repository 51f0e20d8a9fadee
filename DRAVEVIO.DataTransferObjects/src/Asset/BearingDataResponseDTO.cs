/*
 * Returns the shared bearing geometry fields unchanged, without a part number.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class BearingDataResponseDTO : BearingDataBaseDTO
    {
    }
}
