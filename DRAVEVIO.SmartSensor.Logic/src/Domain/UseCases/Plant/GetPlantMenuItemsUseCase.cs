/*
 * Builds the plant drop-down menu: a header item, then managed sites, then locally stored plants
 * that have no site identifier. Managed sites merge locally stored plants with nearby sites
 * fetched from the server. ExecuteAsync reloads local plants on every call but fetches nearby
 * sites only while the cached list is null. Both lists stay in fields so GetPlantResponse can map
 * a selected menu id back to its PlantResponse, which means it returns null before ExecuteAsync
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant
{
    public class GetPlantMenuItemsUseCase : IUseCase<object, List<IMenuItemModel>, object>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivity;
        private readonly PlantRepository _plantRepository;

        private IEnumerable<PlantResponse> _localPlantsAndSites;
        private IEnumerable<PlantResponse> _nearbySites;

        public GetPlantMenuItemsUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, ILocalization localization, IConnectivityManager connectivity, PlantRepository plantRepository)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _localization = localization;
            _connectivity = connectivity;
            _plantRepository = plantRepository;
        }

        public async Task<List<IMenuItemModel>> ExecuteAsync(object parameter = null, object callback = null)
        {
            _localPlantsAndSites = await _plantRepository.GetAllAsync();

            // A null result (unmanaged user, no network, no position or a failed request) is not
            // cached, so the lookup is tried again on the next call.
            if (_nearbySites == null)
                _nearbySites = await GetNearbySitesAsync();

            var plantList = new List<IMenuItemModel>
            {
                new MenuItemModel(_localization.GetString("Dropdown_Plant_Title"), -1, MenuItemType.Header, null, true, true)
            };

            var menuItems = GetPlantAndSiteMenuItems(_localPlantsAndSites, _nearbySites);

            if (menuItems != null) plantList.AddRange(menuItems);

            return plantList;
        }

        public PlantResponse GetPlantResponse(string id)
        {
            // Ids match how menu items are built: local entries are matched by UniqueID first,
            // then nearby sites by SiteIdentifier for items that had no unique id.
            return _localPlantsAndSites?.FirstOrDefault(p => p.UniqueID == id) ?? _nearbySites?.FirstOrDefault(p => p.SiteIdentifier == id);
        }

        public void Stop()
        {
        }

        private IEnumerable<IMenuItemModel> GetPlantAndSiteMenuItems(IEnumerable<PlantResponse> localPlantsAndSites, IEnumerable<PlantResponse> nearbySites)
        {
            var siteItems = Enumerable.Empty<IMenuItemModel>();
            var unmanagedSites = Enumerable.Empty<IMenuItemModel>();
            var pastPlantVisits = Enumerable.Empty<PlantResponse>();

            if (localPlantsAndSites != null)
            {
                // Local entries with a site identifier join the nearby sites in the grouping
                // below; those without one become unmanaged items.
                pastPlantVisits = localPlantsAndSites.Where(l => l.SiteIdentifier != null);

                unmanagedSites = localPlantsAndSites.Where(p => p.SiteIdentifier == null)
                    .Select(p => new MenuItemModel(p.PlantName, p.UniqueID, MenuItemType.Selectable, "site_unmanaged"))
                    .OrderBy(p => p.Label);
            }

            // Grouping by SiteIdentifier yields one item per site. Example: local {UniqueID "p1",
            // SiteIdentifier "S1"} plus nearby {UniqueID null, SiteIdentifier "S1"} give one item
            // with id "p1". A nearby site "S2" with no local match gives an item with id "S2".
            siteItems = pastPlantVisits.Concat(nearbySites ?? Enumerable.Empty<PlantResponse>()).GroupBy(p => p.SiteIdentifier)
                .Select(p =>
                {
                    // An entry with a unique id wins, so a locally stored site is opened by its
                    // stored id; otherwise the group's first entry is used.
                    var plantResponse = p.FirstOrDefault(q => q.UniqueID != null) ?? p.First();
                    return new MenuItemModel(plantResponse.PlantName, plantResponse.UniqueID ?? plantResponse.SiteIdentifier, MenuItemType.Selectable, "site_managed");
                })
                .OrderBy(p => p.Label);

            // Managed sites come before unmanaged ones, and each group is sorted by label on its
            // own. The query is deferred until AddRange enumerates it.
            return siteItems.Concat(unmanagedSites);
        }

        private async Task<IEnumerable<PlantResponse>> GetNearbySitesAsync()
        {
            // Only managed users with network access look up nearby sites; all others get null.
            if (_sessionStore.AuthSession?.IsManagedUser != true || !_connectivity.IsNetworkAvailable()) return null;

            IEnumerable<PlantResponse> nearbySites = null;
            var position = await LocationUtils.GetCurrentPositionAsync();
            if (position != null)
            {
                // Invariant culture keeps '.' as the decimal separator whatever the device locale
                // is.
                var latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
                var longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);
                // nearbySites is set only from the success handler; on failure it stays null.
                await _apiInvoker.InvokeAsync(SiteApi.GetNearbySiteList(latitude, longitude).OnSuccess<List<PlantResponse>>(sites =>
                {
                    nearbySites = sites;
                }));
            }

            return nearbySites;
        }
    }
}
