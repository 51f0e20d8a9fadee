/*
 * Carries one required user name for an asset-to-user request.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetToUserRequestDTO : BaseDTO
    {
        [Required]
        public string userName { get; set; }
    }
}
