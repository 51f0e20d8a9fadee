/*
 * Navigation input for the asset dashboard: the asset and the selected card type, both set once by
 * the constructor and read-only afterwards.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class AssetDashboardParameters
    {
        public AssetDashboardParameters(AssetExtendedResponse asset, DashboardCardType selectedCard)
        {
            Asset = asset;
            SelectedCard = selectedCard;
        }

        public AssetExtendedResponse Asset { get; }

        public DashboardCardType SelectedCard { get; }
    }
}
