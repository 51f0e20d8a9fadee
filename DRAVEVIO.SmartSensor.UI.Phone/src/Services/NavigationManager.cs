/*
 * Navigates one Xamarin.Forms navigation stack by building the page class of this assembly that
 * implements a requested page interface, binding a view model resolved by name, and running that
 * view model's lifecycle calls with every push, pop and removal. Each page built by Create is
 * recorded in _opened with its navigation data and closed callback, and Close takes that record
 * out and hands the data to the callback. Stack changes run on the main thread in a fixed order:
 * hide the leaving page, change the stack, close what left, then open or show what arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Services
{
    /// <summary>
    /// Opens the page class of this assembly that implements the requested page interface, with the
    /// view model named after the page (IXxxPage -> XxxViewModel) when one is registered. A closed
    /// page hands its navigation data, as its view model left it, to the closed callback.
    /// </summary>
    public class NavigationManager : INavigationManager
    {
        /// <summary>
        /// Keyed by page instance; Create adds an entry and Close removes it, so a page's callback
        /// fires at most once. The menu page from CreateMenu gets no entry.
        /// </summary>
        private readonly Dictionary<Page, (object Data, Action<object> Closed)> _opened = new Dictionary<Page, (object, Action<object>)>();

        /// <summary>
        /// The flyout menu's page (NavigationViewModel); null when that view model is not registered.
        /// </summary>
        public Page Menu { get; private set; }

        /// <summary>
        /// Read on every use, so after SetMainPage swaps MainPage it refers to the new
        /// NavigationPage's stack.
        /// </summary>
        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        /// <summary>
        /// Null on an empty stack; Show and Hide accept null, so callers need no check.
        /// </summary>
        private static Page Current => Navigation.NavigationStack.LastOrDefault();

        public void SetMainPage<T>(object navigationData = null) where T : class, IPage
        {
            // The old stack is captured before MainPage is replaced, because afterwards Navigation
            // reads the new page's stack; reversed so the top page closes first, and empty when
            // there is no MainPage yet.
            var old = Application.Current.MainPage?.Navigation.NavigationStack.Reverse().ToList() ?? new List<Page>();
            var page = Create<T>(navigationData, null);
            Application.Current.MainPage = new NavigationPage(page);
            // Old pages get OnDestroy and their callbacks before the new view model's OnCreate
            // runs.
            old.ForEach(Close);
            Open(page, navigationData);
        }

        public Task GoPageAsync<T>(object navigationData = null, Action<object> closedCallback = null, bool closeCurrent = false) where T : class, IPage
        {
            return OnMainThread(async () =>
            {
                var current = Current;
                // The current page is captured before the push, because afterwards Current returns
                // the new page.
                var page = Create<T>(navigationData, closedCallback);
                // As a flyout menu does, the menu closes when a page opens from it.
                HideNavigationMenu();
                // Hiding first means the old view model gets OnPause and OnStop before the new one
                // gets OnCreate.
                Hide(current);
                await Navigation.PushAsync(page);
                // Removing only after the push keeps the stack from ever being empty; Remove also
                // closes the page, so its callback runs before the new page opens.
                if (closeCurrent && current != null)
                    Remove(current);
                Open(page, navigationData);
            });
        }

        public Task GoPageAsRootAsync<T>(object navigationData = null, Action<object> closedCallback = null) where T : class, IPage
        {
            return OnMainThread(async () =>
            {
                // Snapshot taken top first, so after the push the old pages go top-down. Example:
                // [A, B] gets C to give [A, B, C]; B and then A are removed, leaving [C].
                var old = Navigation.NavigationStack.Reverse().ToList();
                var page = Create<T>(navigationData, closedCallback);
                HideNavigationMenu();
                Hide(Current);
                await Navigation.PushAsync(page);
                old.ForEach(Remove);
                Open(page, navigationData);
            });
        }

        public Task GoBackAsync()
        {
            return OnMainThread(async () =>
            {
                // The root page cannot be popped, so with fewer than two pages nothing happens.
                if (Navigation.NavigationStack.Count < 2)
                    return;
                var current = Current;
                Hide(current);
                await Navigation.PopAsync();
                Close(current);
                // The page below is shown again with OnStart and OnResume, without a second
                // OnCreate.
                Show(Current);
            });
        }

        /// <summary>
        /// Closes the pages above the last page of type T; closeCurrent=false keeps the current page on
        /// top of it. Without such a page, T opens as the root.
        /// </summary>
        public Task ReturnPageAsync<T>(bool closeCurrent = true) where T : class, IPage
        {
            return OnMainThread(async () =>
            {
                var current = Current;
                // Searching from the top and skipping the current page means that when the current
                // page is itself a T, the T below it is the target.
                var target = Navigation.NavigationStack.LastOrDefault(p => p is T && p != current);
                if (target == null)
                {
                    // With no target and closeCurrent false the call does nothing.
                    if (closeCurrent)
                        await GoPageAsRootAsync<T>();
                    return;
                }
                var stack = Navigation.NavigationStack.ToList();
                // Pages above the target, top first, except the current one. Example: stack [A, T,
                // B, C] with C current removes B to give [A, T, C]; with closeCurrent, C is then
                // popped and T shown, leaving [A, T].
                foreach (var page in stack.Skip(stack.IndexOf(target) + 1).Reverse().Where(p => p != current))
                    Remove(page);
                if (!closeCurrent)
                    return;
                Hide(current);
                await Navigation.PopAsync();
                Close(current);
                Show(target);
            });
        }

        public void ShowNavigationMenu()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Built once and kept; while its view model is unregistered CreateMenu returns
                // null, so the next call tries again.
                Menu ??= CreateMenu();
                // The modal stack check keeps the same menu from being pushed twice.
                if (Menu != null && !Navigation.ModalStack.Contains(Menu))
                    await Navigation.PushModalAsync(Menu);
            });
        }

        public void HideNavigationMenu()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pops only when the menu is the top modal page, so a popup above it is left
                // alone.
                if (Menu != null && Navigation.ModalStack.LastOrDefault() == Menu)
                    await Navigation.PopModalAsync();
            });
        }

        public void OpenPhoneTimeSettings()
        {
            DependencyManager.Resolve<Logic.Contracts.Platform.IPlatformFeatures>().OpenTimeSettings();
        }

        public void ExitApp()
        {
            DependencyManager.Resolve<Logic.Contracts.Platform.IPlatformFeatures>().CloseApplication();
        }

        /// <summary>
        /// The registered view model of the given type name among the loaded DRAVEVIO.SmartSensor
        /// assemblies, or null.
        /// </summary>
        public static object CreateViewModel(string name)
        {
            // Resolve is generic, so it is called through reflection with the runtime type.
            var type = ViewModelType(name);
            if (type == null)
                return null;
            try
            {
                // Reflection wraps what Resolve throws in a TargetInvocationException; only the
                // unregistered case is turned into null, and any other failure propagates.
                return typeof(DependencyManager).GetMethod(nameof(DependencyManager.Resolve)).MakeGenericMethod(type).Invoke(null, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is Autofac.Core.Registration.ComponentNotRegisteredException)
            {
                return null;
            }
        }

        /// <summary>
        /// The class of the given name among the loaded DRAVEVIO.SmartSensor assemblies, or null.
        /// </summary>
        public static Type ViewModelType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.FullName.StartsWith("DRAVEVIO.SmartSensor"))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract);

        private Page Create<T>(object navigationData, Action<object> closedCallback) where T : class, IPage
        {
            // First throws when no class implements T, and takes the first non-abstract match when
            // several do; Activator needs a public parameterless constructor, and the cast fails
            // for a class that is not a Page.
            var type = typeof(NavigationManager).Assembly.GetTypes().First(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
            var page = (Page)Activator.CreateInstance(type);
            // Only a GenericPage gets a view model; an unregistered one leaves BindingContext
            // null, and the lifecycle calls are then skipped.
            if (page is GenericPage generic)
                page.BindingContext = CreateViewModel(generic.ViewModelName);
            // Set before the page is pushed, so any later Close of it finds its data and callback.
            _opened[page] = (navigationData, closedCallback);
            return page;
        }

        private static Page CreateMenu()
        {
            var menu = new NavigationMenuPage();
            menu.BindingContext = CreateViewModel(menu.ViewModelName);
            // Without a view model the menu is dropped, so Menu stays null and ShowNavigationMenu
            // pushes nothing.
            if (menu.BindingContext == null)
                return null;
            // The menu gets OnCreate, OnStart and OnResume once here and has no _opened entry, so
            // Close never invokes a callback for it.
            Open(menu, null);
            return menu;
        }

        private static void Open(Page page, object navigationData)
        {
            // NavigationData is set before OnCreate, so the page holds it when its view model
            // starts.
            if (page is GenericPage generic)
                generic.NavigationData = navigationData;
            (page.BindingContext as IPageViewModel)?.OnCreate(navigationData);
            Show(page);
        }

        private static void Show(Page page)
        {
            // Order on the way in is OnStart then OnResume; Hide reverses it with OnPause then
            // OnStop.
            var viewModel = page?.BindingContext as IPageViewModel;
            viewModel?.OnStart();
            viewModel?.OnResume();
        }

        private static void Hide(Page page)
        {
            var viewModel = page?.BindingContext as IPageViewModel;
            viewModel?.OnPause();
            viewModel?.OnStop();
        }

        private void Remove(Page page)
        {
            // RemovePage takes a page out from anywhere in the stack without animation, then Close
            // ends its view model.
            Navigation.RemovePage(page);
            Close(page);
        }

        private void Close(Page page)
        {
            (page.BindingContext as IPageViewModel)?.OnDestroy();
            // Remove returns false for a page not created by Create or already closed, so the
            // callback is skipped; the callback gets the same data object the page was created
            // with, after OnDestroy.
            if (_opened.Remove(page, out var opened))
                opened.Closed?.Invoke(opened.Data);
        }

        /// <summary>
        /// The returned task completes when the queued work, awaits included, has finished.
        /// </summary>
        private static Task OnMainThread(Func<Task> work) => Device.InvokeOnMainThreadAsync(work);
    }
}
