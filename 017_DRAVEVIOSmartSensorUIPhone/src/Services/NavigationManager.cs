using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Services
{
    /// <summary>
    /// Opens the page class of this assembly that implements the requested page interface.
    /// </summary>
    public class NavigationManager : INavigationManager
    {
        public void SetMainPage<T>(object navigationData = null) where T : class, IPage
        {
            Application.Current.MainPage = new NavigationPage(CreatePage<T>());
        }

        public Task GoPageAsync<T>(object navigationData = null, Action<object> closedCallback = null, bool closeCurrent = false) where T : class, IPage
        {
            throw new NotImplementedException();
        }

        public Task GoPageAsRootAsync<T>(object navigationData = null, Action<object> closedCallback = null) where T : class, IPage
        {
            throw new NotImplementedException();
        }

        public Task GoBackAsync()
        {
            throw new NotImplementedException();
        }

        public Task ReturnPageAsync<T>(bool closeCurrent = true) where T : class, IPage
        {
            throw new NotImplementedException();
        }

        public void ShowNavigationMenu()
        {
            throw new NotImplementedException();
        }

        public void HideNavigationMenu()
        {
            throw new NotImplementedException();
        }

        public void OpenPhoneTimeSettings()
        {
            throw new NotImplementedException();
        }

        public void ExitApp()
        {
            throw new NotImplementedException();
        }

        private static Page CreatePage<T>() where T : class, IPage
        {
            var type = typeof(NavigationManager).Assembly.GetTypes().First(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
            return (Page)Activator.CreateInstance(type);
        }
    }
}
