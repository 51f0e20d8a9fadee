/*
 * Shows the assets of the session's organization and keeps them current. OnCreate subscribes to
 * the repository's Modified event, loads once, and then starts a sync pass unless the parameters
 * switch it off. Every repository change reloads both the shrunk list bound to Assets and the full
 * assets copied into the shared memory storage. OnDestroy unsubscribes, so a closed page no longer
 * reloads.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Home: the organization's assets as the sync engine stored them; refreshed whenever the
    /// asset store changes.
    /// </summary>
    public class AssetListViewModel : PageBaseViewModel
    {
        public class Parameters
        {
            public bool IsSyncEnabled { get; set; }
        }

        private readonly AssetRepository _assetRepository;
        private readonly MemoryStorage<AssetExtendedResponse> _assetStorage;

        public AssetListViewModel(AssetRepository assetRepository, MemoryStorage<AssetExtendedResponse> assetStorage)
        {
            _assetRepository = assetRepository;
            _assetStorage = assetStorage;
            CreateCommand<AssetExtendedResponse>(CmdOpenAssetAsync);
            CreateCommand(CmdShowMenu);
        }

        public ObservableCollection<AssetExtendedResponse> Assets
        {
            get => Get<ObservableCollection<AssetExtendedResponse>>();
            set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Subscribing before the first load means changes written by the sync pass started
            // below also trigger reloads.
            _assetRepository.Modified += OnAssetsModified;
            await LoadAssetsAsync();
            // Sync runs when no Parameters object is given or its flag is true; only an explicit
            // false skips it. A missing SyncEngine awaits a completed task.
            if ((navigationData as Parameters)?.IsSyncEnabled != false)
                await (SyncEngine?.StartAsync() ?? Task.CompletedTask);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _assetRepository.Modified -= OnAssetsModified;
        }

        /// <summary>
        /// Ignores the action and the changed items and always reloads the whole list.
        /// </summary>
        private async void OnAssetsModified(RepositoryModifyAction action, IEnumerable<AssetExtendedResponse> assets) => await LoadAssetsAsync();

        private async Task LoadAssetsAsync()
        {
            var organizationId = SessionStore.AuthSession?.OrganizationID;
            // A new collection is set on every load instead of editing the bound one.
            Assets = new ObservableCollection<AssetExtendedResponse>(await _assetRepository.GetShrunkAssetsAsync(organizationId));
            // The assets with their sensors, for the screens that find an asset by its sensor; they
            // read them on the UI thread, where a change of the store may come from any thread.
            var assets = await _assetRepository.FindAllAsync(p => p.OrganizationID == organizationId);
            // The storage is filled inside one main-thread action.
            TaskUtils.InvokeOnMainThread(() =>
            {
                // Clear and AddRange run in the same main-thread action, so a reader on that
                // thread never sees the list empty in between.
                _assetStorage.Items.Clear();
                _assetStorage.Items.AddRange(assets);
            });
        }

        private async Task CmdOpenAssetAsync(AssetExtendedResponse asset)
        {
            await Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.Asset));
        }

        private void CmdShowMenu() => Navigation.ShowNavigationMenu();
    }
}
