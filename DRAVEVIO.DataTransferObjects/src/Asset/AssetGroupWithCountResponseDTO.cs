/*
 * An asset group with its name, its number of assets, its parent group's ID and name, and the
 * organization it belongs to.
 */
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetGroupWithCountResponseDTO : BaseDTO
    {
        public int assetGroupID { get; set; }
        public string assetGroupName { get; set; }
        public int assetCount { get; set; }
        public int assetGroupParentID { get; set; }
        public string assetGroupParentName { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
    }
}
