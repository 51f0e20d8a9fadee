/*
 * Navigation input holding the asset to transfer; the property is settable.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class TransferAssetParameters
    {
        public AssetExtendedResponse Asset { get; set; }
    }
}
