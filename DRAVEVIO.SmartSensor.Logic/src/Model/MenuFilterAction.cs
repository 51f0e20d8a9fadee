/*
 * Dashboard filter codes: AllAssets and Favorites reuse MenuItemAction's values 1 and 2, and the
 * rest run from 3 to 8.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum MenuFilterAction
    {
        AllAssets = MenuItemAction.ALL_ASSESTS,
        Favorites = MenuItemAction.FAVORITES,
        InRange = 3,
        OldData = 4,
        FreshData = 5,
        /// <summary>
        /// The unnumbered members continue after FreshData = 5, so WithRecentEvents is 6,
        /// ResponsibleFor is 7 and Unmonitored is 8.
        /// </summary>
        WithRecentEvents,
        ResponsibleFor,
        Unmonitored
    }
}
