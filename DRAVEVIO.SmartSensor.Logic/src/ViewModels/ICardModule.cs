using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Component of the Assets Dashboard which shows a card.
    /// Each card has some type of related information and an icon.
    /// </summary>
    public interface ICardModule : IAssetDashboardModule, IViewModelComponent
    {
        /// <summary>
        /// Type of the card, dictates some properies of the card
        /// </summary>
        DashboardCard GetDashboardCard();

        /// <summary>
        /// Set the card's information.
        /// </summary>
        void InitCardContent();
    }
}
