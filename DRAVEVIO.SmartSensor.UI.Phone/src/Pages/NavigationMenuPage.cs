/*
 * Lays the menu out through GenericPage, replacing the title ("Navigation Menu") and view model
 * name ("NavigationMenuViewModel") it would derive from the class name.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// The navigation menu (flyout), over NavigationViewModel; back closes it.
    /// </summary>
    public class NavigationMenuPage : GenericPage
    {
        public NavigationMenuPage()
        {
            Title = "Menu";
        }

        public override string ViewModelName => "NavigationViewModel";

        protected override bool OnBackButtonPressed()
        {
            DependencyManager.Resolve<INavigationManager>().HideNavigationMenu();
            // True marks the press as handled, so Xamarin.Forms does no default back navigation.
            return true;
        }
    }
}
