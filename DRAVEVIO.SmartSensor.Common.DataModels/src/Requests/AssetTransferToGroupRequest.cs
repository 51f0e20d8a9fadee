/*
 * Carries one asset group id, which the only constructor requires, so there is no parameterless
 * constructor.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AssetTransferToGroupRequest
    {
        public int AssetGroupID { get; set; }

        public AssetTransferToGroupRequest(int assetGroupID)
        {
            AssetGroupID = assetGroupID;
        }
    }
}
