/*
 * Builds the dashboard's menu items from every DashboardMenuAction value, filtered by the asset's
 * state, and rebuilds them in place whenever the asset's favorite flag changes. BuildMenuAsync
 * must run first: it keeps the asset, subscribes to its PropertyChanged event, and creates the
 * collection that callers bind to and UpdateMenuAsync refills. After Dispose unsubscribes and
 * drops both references, updates and removals do nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Menu
{
    /// <summary>
    /// The asset dashboard's menu: the asset's own actions, and the sensor's only while a sensor
    /// is mounted. Favorites offer the one toggle that applies.
    /// </summary>
    public class DashboardMenu : IDisposable
    {
        /// <summary>
        /// Actions offered when the asset has no sensor (empty DeviceID); any action not listed
        /// here appears only while a sensor is mounted.
        /// </summary>
        private static readonly DashboardMenuAction[] AssetActions =
        {
            DashboardMenuAction.EditAssetInformation, DashboardMenuAction.AddEditPhoto, DashboardMenuAction.AddLabels,
            DashboardMenuAction.AddToFavorites, DashboardMenuAction.RemoveFromFavorites, DashboardMenuAction.TakeResponsibility,
            DashboardMenuAction.TransferAsset, DashboardMenuAction.SparePartsInfo, DashboardMenuAction.DecommissionAsset
        };

        private readonly ILocalization _localization;
        private ObservableCollection<DashboardMenuItem> _items;
        private AssetExtendedResponse _asset;

        public DashboardMenu(ILocalization localization)
        {
            _localization = localization;
        }

        public async Task<ObservableCollection<DashboardMenuItem>> BuildMenuAsync(AssetExtendedResponse asset)
        {
            _asset = asset;
            _asset.PropertyChanged += OnAssetChanged;
            _items = new ObservableCollection<DashboardMenuItem>();
            await UpdateMenuAsync(false);
            return _items;
        }

        public Task UpdateMenuAsync(bool sensorDataUpdated)
        {
            // Before BuildMenuAsync or after Dispose there is no collection, and nothing happens.
            if (_items == null)
                return Task.CompletedTask;
            var hasSensor = !string.IsNullOrEmpty(_asset.DeviceID);
            // Items keep the declaration order of the enum.
            var actions = Enum.GetValues(typeof(DashboardMenuAction)).Cast<DashboardMenuAction>()
                .Where(a => hasSensor || AssetActions.Contains(a))
                .Where(a => a != (_asset.IsFavorite ? DashboardMenuAction.AddToFavorites : DashboardMenuAction.RemoveFromFavorites))
                // A sensor family without operating modes (SALT) is not offered their change.
                .Where(a => a != DashboardMenuAction.ChangeOperatingMode || DependencyManager.ResolveKeyed<ISensorUtils>(_asset.SensorTypeKey)?.GetOperatingModes() != null);
            // The same instance is cleared and refilled so a bound view sees the changes.
            _items.Clear();
            // The label key is "MenuItem_" plus the action name, for example MenuItem_AddLabels; a
            // null lookup falls back to the enum name.
            _items.AddAll(actions.Select(a => new DashboardMenuItem { Action = a, Label = _localization.GetString($"MenuItem_{a}") ?? a.ToString() }));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The removal lasts only until the next rebuild; a favorite toggle brings the item back.
        /// </summary>
        public void RemoveMenuItem(DashboardMenuAction action)
        {
            var item = _items?.FirstOrDefault(p => p.Action == action);
            if (item != null)
                _items.Remove(item);
        }

        /// <summary>
        /// The favorites toggle follows the asset's flag.
        /// </summary>
        private void OnAssetChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AssetExtendedResponse.IsFavorite))
                _ = UpdateMenuAsync(false);
        }

        public void Dispose()
        {
            if (_asset != null)
                _asset.PropertyChanged -= OnAssetChanged;
            _items = null;
            _asset = null;
        }
    }
}
