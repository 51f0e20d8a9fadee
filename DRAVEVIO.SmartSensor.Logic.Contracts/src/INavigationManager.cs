/*
 * Navigation contract where pages are chosen by type T, which must be a class implementing IPage,
 * with optional navigation data and a closedCallback taking an object.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface INavigationManager
    {
        void SetMainPage<T>(object navigationData = null) where T : class, IPage;

        /// <summary>
        /// closeCurrent defaults to false here but to true in ReturnPageAsync.
        /// </summary>
        Task GoPageAsync<T>(object navigationData = null, Action<object> closedCallback = null, bool closeCurrent = false) where T : class, IPage;
        Task GoPageAsRootAsync<T>(object navigationData = null, Action<object> closedCallback = null) where T : class, IPage;

        Task GoBackAsync();

        Task ReturnPageAsync<T>(bool closeCurrent = true) where T : class, IPage;

        void ShowNavigationMenu();

        void HideNavigationMenu();

        void OpenPhoneTimeSettings();

        void ExitApp();
    }
}
