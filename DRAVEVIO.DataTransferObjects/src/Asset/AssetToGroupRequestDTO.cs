/*
 * Carries the target asset group ID; Required cannot reject 0 on an int.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetToGroupRequestDTO : BaseDTO
    {
        [Required]
        public int assetGroupID { get; set; }
    }
}
