/*
 * Runs the asset detail dashboard: a set of card modules and menu modules, each given to the
 * constructor, share one Asset and one dashboard menu. OnCreate loads missing asset details, the
 * picture, the menu and the unit settings, then fills each card's data source and picks the
 * selected card. OnStart and OnStop start and stop the sensor scan for this asset's device, and
 * OnDestroy undoes the message and error-handler registrations and stops the running sensor jobs.
 * A chosen menu item goes to the first menu module whose [MenuAction] method accepts it, and
 * use-case callbacks in those modules re-run InitCardContent on the cards whose data changed. Card
 * content depends on MeasurementUnitUtils, so InitializeAsync has to finish before the cards are
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Messaging;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Popup;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Menu;
using LoadMeasurementsResult = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Result;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Composite page whose nested modules are resolved through GetModule and GetModules; it also
    /// registers itself as an API error handler so that a Forbidden response for this asset leads
    /// the user back to the asset list.
    /// </summary>
    public class AssetDashboardViewModel : CompositePageBaseViewModel, IApiErrorHandler
    {
        private readonly DashboardMenu _dashboardMenu;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly AssetRepository _assetRepo;
        private readonly PlantRepository _plantRepository;
        /// <summary>
        /// Shared with the nested card modules for value conversion and unit symbols; OnCreate
        /// awaits InitializeAsync on it before any card content is built.
        /// </summary>
        private readonly MeasurementUnitUtils _measurementUnitUtils;

        /// <summary>
        /// Set in OnStart and read by AssetMenuModule when it builds commissioning parameters; it
        /// stays null until the first plant lookup completes.
        /// </summary>
        private PlantResponse _plant;
        /// <summary>
        /// Latches on the first Forbidden error so that later failing calls are still reported as
        /// handled but do not stack further popups.
        /// </summary>
        private bool _assetAccessDenied;

        /// <summary>
        /// The modules go to the base class; the card modules register their own commands in
        /// OnViewModelSet, so only the page-level commands are created here.
        /// </summary>
        public AssetDashboardViewModel(DashboardMenu dashboardMenu, AssetRepository assetRepository, PlantRepository plantRepository,
                                       ScanSensorsUseCase scanSensorsUseCase, MeasurementUnitUtils measurementUnitUtils,
                                       IEnumerable<IAssetDashboardModule> modules) : base(modules)
        {
            _dashboardMenu = dashboardMenu;
            _assetRepo = assetRepository;
            _plantRepository = plantRepository;
            _scanSensorUseCase = scanSensorsUseCase;
            _measurementUnitUtils = measurementUnitUtils;
            // Filled once by CreateCards; after that, only the event module swaps an entry in
            // place, so the list always holds one card per card module.
            DashboardCards = new ObservableCollection<DashboardCard>();

            CreateCommand(CmdGoPictureFullScreenAsync);
            CreateCommand(CmdOpenInfoAsync);
            CreateCommand<DashboardMenuItem>(CmdSelectMenuItem);
        }

        #region ViewModelBase Members

        /// <summary>
        /// Runs as async void, so the navigation layer does not wait for it; each awaited step
        /// below can finish after the page is already shown.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The parameters carry both the asset to show and the card to select at the end of
            // this method.
            var parameter = navigationData as AssetDashboardParameters;
            Asset = parameter.Asset;
            // Raised as soon as Asset is set, so the view re-reads the waiting flag for the new
            // asset before any loading starts.
            RaiseWaitingForData();
            Logger.Log($"Asset {Asset.AssetName} detail page opened.");

            // Registered before the loads below, so a Forbidden response from the detail or menu
            // loading already reaches OnApiCallFailure.
            ApiInvoker.AddApiErrorHandler(this);

            // Cards are created empty and up front so the view can bind to them; their content is
            // filled later by InitCardsContent.
            CreateCards();

            // The comparison with true covers both a null and an empty property list, so details
            // load when either case holds and are skipped when any property is already present.
            if (Asset.AssetProperties?.Any() != true)
                await _assetRepo.LoadAssetDetailAsync(Asset);

            // The asset's picture, as the asset info page loads it, so that full screen opens it.
            Asset.AssetImageSource = await PictureUtils.GetAssetImageAsync(Asset);

            // The menu is built from the asset as it stands after the detail load above.
            MenuItems = await _dashboardMenu.BuildMenuAsync(Asset);

            // Must complete before InitCardsContent, because the asset, health and operational
            // cards call GetConvertedValue and GetUnitSymbol while filling their rows.
            await _measurementUnitUtils.InitializeAsync();

            // The subscription is removed again in OnDestroy with the same message key.
            MessagingUtils.Subscribe<AssetExtendedResponse>(this, "AssetUpdated", OnAssetUpdated);

            InitCardsContent();

            // Set after the content start; the event module may still move the selection to
            // HealthParameter when its query finds no open events.
            SelectedCard = parameter.SelectedCard;

            // The load prompt and the automatic firmware check are exclusive: the firmware check
            // with isUserDemanded false runs only when no load prompt was presented.
            bool isLoadMeasurementPopupShown = await this.GetModule<OperationalParamsCardModule>().ShowLoadMeasurementPopupAsync();

            if (!isLoadMeasurementPopupShown)
                this.GetModule<SensorMenuModule>().ShowFirmwareUpdate(false);
        }

        /// <summary>
        /// Called on every page start, so the plant is looked up again and scanning restarts each
        /// time the page comes back.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();
            _plant = await _plantRepository.GetPlantOfAssetAsync(Asset);
            // A communicating sensor keeps the status it already has; otherwise the status is
            // rebuilt from the asset data.
            if (!Asset.IsCommunicating)
                Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Asset);
            StartScanning();
        }

        /// <summary>
        /// Pairs with StartScanning in OnStart, so the scan runs only while the page is started.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            StopScanning();
        }

        /// <summary>
        /// Reverses the registrations made in OnCreate and stops the jobs held by both menu modules
        /// before the menu is disposed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            MessagingUtils.Unsubscribe<AssetExtendedResponse>(this, "AssetUpdated");

            ApiInvoker.RemoveApiErrorHandler(this);

            this.GetModule<SensorMenuModule>().Disconnect();
            this.GetModule<AssetMenuModule>().Disconnect();

            _dashboardMenu.Dispose();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Messages for any other asset are ignored; for this asset every card is refilled and the
        /// waiting flag raised, since its measurements may have changed.
        /// </summary>
        private void OnAssetUpdated(AssetExtendedResponse asset)
        {
            if (asset == Asset)
            {
                InitCardsContent();
                RaiseWaitingForData();
            }
        }

        /// <summary>
        /// Menu modules are tried in the order GetModules returns them; the first one whose
        /// InvokeAction returns true wins, and the analytics event is sent only in that case. If no
        /// module accepts the action, nothing happens.
        /// </summary>
        private void CmdSelectMenuItem(DashboardMenuItem selectedItem)
        {
            Logger.Log($"Selected Menu Item: {selectedItem.Action}");

            foreach (var module in GetModules<IMenuModule>())
            {
                if (module.InvokeAction(selectedItem.Action))
                {
                    Analytics.TrackEvent("Asset Dashboard Menu Item Clicked", new Dictionary<string, string> {
                        { "MenuItem", selectedItem.Action.ToString() },
                    });
                    break;
                }
            }
        }

        private async Task CmdOpenInfoAsync()
        {
            await Popup.ShowAssetCardIconInfoPopupAsync(Asset);
        }

        /// <summary>
        /// Full screen opens only after OnCreate has loaded the picture; the picture detail page
        /// gets its buttons disabled and a PictureModel titled with the asset name.
        /// </summary>
        private async Task CmdGoPictureFullScreenAsync()
        {
            if (Asset?.AssetImageSource != null)
            {
                // The as cast yields null when the stored image source is not a
                // Xamarin.Forms.ImageSource.
                await Navigation.GoPageAsync<IPictureDetailPage>(new PictureDetailParameters
                {
                    ButtonsEnabled = false,
                    Asset = Asset,
                    RequestedPictureType = AssetPictureType.AssetImage,
                    PictureModel = new PictureModel(PictureConstants.AssetPicture, Asset.AssetType)
                    {
                        Title = Asset.AssetName,
                        ImageSource = Asset.AssetImageSource as Xamarin.Forms.ImageSource
                    }
                });
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get-only; the collection instance never changes, only its items do.
        /// </summary>
        public ObservableCollection<DashboardCard> DashboardCards { get; }

        public ObservableCollection<DashboardMenuItem> MenuItems
        {
            get => Get<ObservableCollection<DashboardMenuItem>>();
            set => Set(value);
        }

        public AssetExtendedResponse Asset
        {
            get => Get<AssetExtendedResponse>();
            set => Set(value);
        }

        public DashboardCardType SelectedCard
        {
            get => Get<DashboardCardType>();
            set => Set(value);
        }
        /// <summary>
        /// True when any measurement still has a default TimeStamp; for example timestamps of 10:00
        /// and default give true, while a null or empty measurement list gives false. The value is
        /// computed on each read, so changes reach the view only through RaiseWaitingForData.
        /// </summary>
        public bool IsWaitingForData => Asset?.Measurements?.Any(m => m.TimeStamp.Equals(default)) == true;

        public List<IMenuItemModel> HistoryFilters
        {
            get => Get<List<IMenuItemModel>>();
            set => Set(value);
        }

        public IMenuItemModel SelectedHistoryFilter
        {
            get => Get<IMenuItemModel>();
            set => Set(value);
        }

        /// <summary>
        /// Set by OperationalParamsCardModule each time its content is filled, from the support
        /// check of the load measurements use case for the sensor type.
        /// </summary>
        public bool IsLoadMeasurementsEnabled
        {
            get => Get<bool>();
            set => Set(value);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Async void, so OnStart does not wait for the scan; the scan is restricted to this
        /// asset's DeviceID and runs without user messages.
        /// </summary>
        private async void StartScanning()
        {
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
            {
                RequestedSensorIds = new string[] { Asset.DeviceID },
                ShowMessages = false
            });
        }

        /// <summary>
        /// Stops the same use case instance that StartScanning ran.
        /// </summary>
        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        #endregion

        #region IApiErrorHandler

        /// <summary>
        /// Returns true for every Forbidden error so the caller treats it as handled, but only the
        /// first one shows the popup; the popup is not awaited, and its result callback returns to
        /// the asset list page. Any other error code returns false.
        /// </summary>
        bool IApiErrorHandler.OnApiCallFailure(ApiCall apiCall, ApiError apiError)
        {
            if (apiError.ErrorCode == ApiErrorCode.Forbidden)
            {
                if (!_assetAccessDenied)
                {
                    _assetAccessDenied = true;
                    Popup.ShowMessageAsync(Localization.GetString("AssetNotAccessible_Title"), Localization.GetString("AssetNotAccessible_Descr"), null, null, result => Navigation.ReturnPageAsync<IAssetListPage>(), isRequired: true);
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Card Builder

        /// <summary>
        /// One card per card module, ordered by the DashboardCardType enum value, so the card order
        /// follows the enum declaration and not the module registration order.
        /// </summary>
        private void CreateCards()
        {
            var cards = GetModules<ICardModule>().Select(p => p.GetDashboardCard()).OrderBy(p => p.Type).ToList();
            DashboardCards.AddAll(cards);
        }

        /// <summary>
        /// Several InitCardContent methods are async void, so this returns before their repository
        /// queries finish and the cards fill in later.
        /// </summary>
        private void InitCardsContent()
        {
            GetModules<ICardModule>().Foreach(p => p.InitCardContent());
        }

        #endregion

        /// <summary>
        /// The single place that notifies IsWaitingForData, called after the asset changes and
        /// after measurements load.
        /// </summary>
        private void RaiseWaitingForData() => OnPropertyChanged(nameof(IsWaitingForData));

        #region Cards

        /// <summary>
        /// Fills the asset card: basic identity fields plus the asset properties enabled for the
        /// asset type, split into mandatory and optional lists. The one data source instance is
        /// reused, so refreshes change its contents while the card object stays the same.
        /// </summary>
        private class AssetCardModule : ViewModelModuleBase<AssetDashboardViewModel>, ICardModule
        {
            private readonly PackageDropRepository _packageDropRepo;
            private readonly DashboardAssetDataSource _assetDataSource;

            public AssetCardModule(PackageDropRepository packageDropRepository)
            {
                _packageDropRepo = packageDropRepository;
                _assetDataSource = new DashboardAssetDataSource();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdShowDescriptionAsync);
            }

            /// <summary>
            /// Called when a commissioning page returns with an updated asset.
            /// </summary>
            public void OnAssetDataUpdated()
            {
                InitCardContent();
            }

            #region Command

            /// <summary>
            /// Shows the asset description in a plain message popup titled with the localized
            /// description label.
            /// </summary>
            private async Task CmdShowDescriptionAsync()
            {
                string title = Localization.GetString("Text_Description");
                string message = VM.Asset.Description;

                await Popup.ShowMessageAsync(title, message);
            }

            #endregion

            #region ICardModule Members

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.Asset, _assetDataSource);
            }

            /// <summary>
            /// The asset type label prefers a localized text keyed by the asset type id and falls
            /// back to the type name, or to three dashes in debug mode. The property lists are
            /// refreshed only when the asset has a property list and the package drop returns at
            /// least one enabled property for the type; otherwise the previous rows stay.
            /// </summary>
            public async void InitCardContent()
            {
                var asset = VM.Asset;
                var assetTypeName = Configuration.IsDebugMode ? "---" : asset.AssetTypeName;
                _assetDataSource.AssetType = Localization.GetString(string.Format("Text_AssetType_{0}", asset.AssetType)) ?? assetTypeName;
                _assetDataSource.SerialNumber = asset.SerialNumber;
                _assetDataSource.ExternalReference = asset.ExternalReference;
                _assetDataSource.Description = asset.Description;

                if (asset.AssetProperties != null)
                {
                    // The enabled properties and their names, precision, data type, order and
                    // mandatory flag come from the package drop for the asset type, while the
                    // values come from the asset itself.
                    var enabledStaticProps = await _packageDropRepo.GetEnabledAssetPropertiesAsync(asset.AssetType);
                    if (enabledStaticProps != null && enabledStaticProps.Any())
                    {
                        var mandatoryValues = new List<DashboardDataField>();
                        var optionalValues = new List<DashboardDataField>();

                        foreach (var prop in enabledStaticProps)
                        {
                            var key = prop.AssetPropertyType;
                            // The first asset property of the same type supplies the value; a
                            // property enabled for the type but absent on the asset yields a null
                            // value.
                            var value = asset.AssetProperties.FirstOrDefault(p => p.AssetPropertyType == key)?.AssetPropertyValue;
                            int? unitGroupId = prop.MeasurementUnitGroup?.MeasurementUnitGroupID;

                            var fallbackName = Configuration.IsDebugMode ? "---" : prop.AssetPropertyName;
                            var item = new DashboardDataField
                            {
                                Name = Localization.GetString(key) ?? fallbackName,
                                Value = GetValue(key, value, unitGroupId),
                                Metric = GetMetric(key, unitGroupId),
                                Format = prop.AssetPropertyPrecision.CreateFormatForPrecision(),
                                DataType = prop.AssetPropertyDataType.FromPropertyDataType(),
                                SequenceNo = prop.AssetPropertySequenceNr
                            };

                            // The excluded row is built but dropped; its value is shown instead as
                            // the unit of its paired period row through GetMetric.
                            if (IsPropertyExcluded(prop))
                                continue;

                            if (prop.IsMandatory)
                                mandatoryValues.Add(item);
                            else
                                optionalValues.Add(item);
                        }

                        // Each list is cleared and refilled in SequenceNo order; for example
                        // sequence numbers 3, 1, 2 are shown as 1, 2, 3.
                        _assetDataSource.MandatoryValues.Clear();
                        _assetDataSource.MandatoryValues.AddAll(mandatoryValues.OrderBy(p => p.SequenceNo));
                        _assetDataSource.OptionalValues.Clear();
                        _assetDataSource.OptionalValues.AddAll(optionalValues.OrderBy(p => p.SequenceNo));
                    }
                }
            }

            /// <summary>
            /// Three mounting keys map to a localized short text; every other key is converted
            /// through the unit group, so a property without a unit group gets a null unitGroupId.
            /// </summary>
            private string GetValue(string key, string value, int? unitGroupId)
            {
                return key switch
                {
                    "AssetMountingType" => GetMountingValue(value),
                    "SensorMountingOrientation" => GetMountingValue(value),
                    "TerminalBoxPosition" => GetMountingValue(value),
                    _ => VM._measurementUnitUtils.GetConvertedValue(value: value, unitGroupId: unitGroupId)
                };
            }

            /// <summary>
            /// The raw stored value becomes part of the lookup key, so an unknown value gives
            /// whatever the localization returns for a missing key.
            /// </summary>
            private string GetMountingValue(string value)
            {
                return Localization.GetString("MountingItemShort_" + value);
            }

            /// <summary>
            /// The bearing discharge period shows as its unit the raw value of its sibling
            /// value-type property instead of a unit symbol; every other key uses the symbol of its
            /// unit group.
            /// </summary>
            private string GetMetric(string key, int? unitGroupId)
            {
                if (key.Equals("SALT_bearingDischargePeriodValue"))
                {
                    string value = VM.Asset?.AssetProperties?.FirstOrDefault(p => p.AssetPropertyType == "SALT_bearingDischargePeriodValueType")?.AssetPropertyValue;
                    return value;
                }
                else
                {
                    return VM._measurementUnitUtils.GetUnitSymbol(unitGroupId);
                }
            }

            /// <summary>
            /// Hides the value-type row whose value GetMetric already shows beside the discharge
            /// period.
            /// </summary>
            private bool IsPropertyExcluded(PackageDropAssetProperty prop)
            {
                return prop.AssetPropertyType.Equals("SALT_bearingDischargePeriodValueType");
            }
            #endregion
        }

        /// <summary>
        /// Shared builder for the health and operational parameter cards; both read the same
        /// measurement list and differ only in the health flag.
        /// </summary>
        private class SensorParamsCardModule : ViewModelModuleBase<AssetDashboardViewModel>
        {
            /// <summary>
            /// Keeps the visible measurements whose IsHealthParameter equals the flag, builds one
            /// row each, and sorts them by MeasurementTypeSequenceNo. A null measurement list
            /// yields null rather than an empty list.
            /// </summary>
            protected List<DashboardDataField> CreateAssetParametersList(bool isHealthParameter)
            {
                var healthParams = VM.Asset.Measurements?.Where(p => p.IsHealthParameter == isHealthParameter
                                                                     && p.IsVisible);

                // A default TimeStamp marks a measurement without data; when any such measurement
                // exists, the rows that do have a timestamp are marked as old data.
                bool isOfflineDataPresent = healthParams?.Any(p => p.TimeStamp.Equals(default)) ?? false;

                var dataFields = healthParams?
                    .Select(p =>
                    {
                        var fallbackName = Configuration.IsDebugMode ? "---" : p.MeasurementTypeName;
                        var item = new DashboardDataField
                        {
                            Name = Localization.GetString(p.MeasurementTypeCode) ?? fallbackName,
                            Value = GetConvertedValue(p)
                        };

                        // Only health rows take a status, cast from the numeric health code;
                        // operational rows and rows without a health code get Undefined.
                        item.Status = isHealthParameter && p.HealthStatus?.HealthCode != null ? (AssetHealthStatus)p.HealthStatus.HealthCode : AssetHealthStatus.Undefined;
                        item.Metric = VM._measurementUnitUtils.GetUnitSymbol(p.MeasurementTypeUnitGroupID);
                        item.Format = p.MeasurementTypePrecision.CreateFormatForPrecision();
                        item.QualityFlag = p.QualityFlag;
                        item.DataType = DataType.Float;
                        item.SequenceNo = p.MeasurementTypeSequenceNo;
                        item.Description = Localization.GetString($"MeasurementDescription_{p.MeasurementTypeCode}");
                        // For example, with measurement A at a default timestamp and B at 10:00, A
                        // gives IsOldData false and B true; if both have timestamps, both give
                        // false.
                        item.IsOldData = isOfflineDataPresent && !p.TimeStamp.Equals(default);

                        return item;
                    })
                    .OrderBy(p => p.SequenceNo);

                return dataFields?.ToList();
            }

            /// <summary>
            /// A parseable value gets the calibration offset added when calibration is enabled,
            /// before unit conversion; for example "2.5" with an offset of 0.3 becomes 2.8. Values
            /// that do not parse are passed to the converter unchanged.
            /// </summary>
            private string GetConvertedValue(AssetMeasurementResponse measurement)
            {
                string value = measurement.MeasurementValue;

                double result;
                if (ParseUtils.TryParseDouble(value, out result))
                {
                    double? offset = measurement.IsCalibrationEnabled ? measurement.MeasurementCalibration : null;
                    // The sum is formatted with double.ToString, so it uses the current culture
                    // before GetConvertedValue receives it.
                    value = (result + (offset ?? 0)).ToString();
                }

                return VM._measurementUnitUtils.GetConvertedValue(value: value, unitGroupId: measurement.MeasurementTypeUnitGroupID);
            }
        }

        /// <summary>
        /// Shows the asset's open events and handles adding, dismissing, commenting and requesting
        /// support. A dismissed event moves to the history card through HistoryCardModule.AddEvent.
        /// </summary>
        private class EventCardModule : EventBaseModule, ICardModule, AddEventUseCase.ICallback
        {
            private readonly AddEventUseCase _addEventUseCase;
            private readonly EventLogCommentOrDismissUseCase _eventLogCommentUseCase;
            private readonly EventLogRequestSupportUseCase _eventLogRequestSupportUseCase;
            private readonly ObservableCollection<EventLogResponse> _eventDataSource;
            private readonly EventRepository _eventRepo;

            /// <summary>
            /// The card instance last created by GetDashboardCard; the dismiss flow uses it to find
            /// the card's index in DashboardCards.
            /// </summary>
            private DashboardCard _eventCard;

            public EventCardModule(AddEventUseCase addEventUseCase, EventLogCommentOrDismissUseCase eventLogCommentOrDismissUseCase, EventLogRequestSupportUseCase eventLogRequestSupportUseCase, EventRepository eventRepository)
            {
                _addEventUseCase = addEventUseCase;
                _eventLogCommentUseCase = eventLogCommentOrDismissUseCase;
                _eventLogRequestSupportUseCase = eventLogRequestSupportUseCase;
                _eventRepo = eventRepository;

                _eventDataSource = new ObservableCollection<EventLogResponse>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdAddNewEventAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdDismissEventLogAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdPostCommentAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdRequestSupportAsync);
            }

            #region Command

            private async Task CmdAddNewEventAsync()
            {
                await _addEventUseCase.ExecuteAsync(new AddEventUseCase.Parameter { Asset = VM.Asset }, this);
            }

            /// <summary>
            /// The commands find events by EventLogIDList.Contains, so a new event gets its own id
            /// in that list when the list is null or empty; an existing nonempty list is kept as
            /// is.
            /// </summary>
            void AddEventUseCase.ICallback.OnAddEventSuccess(EventLogResponse response)
            {
                if (response.EventLogIDList == null)
                {
                    response.EventLogIDList = new List<long>() { response.EventLogId };
                }
                else if (!response.EventLogIDList.Any())
                {
                    response.EventLogIDList.Add(response.EventLogId);
                }

                // Inserted at the top, matching the newest-first order that InitCardContent uses.
                _eventDataSource.Insert(0, response);
            }

            /// <summary>
            /// Requires network. The closing-reason popup offers the reasons without None and Auto,
            /// and a nonempty closing comment replaces the request's comment. Only a positive
            /// result runs the dismiss use case.
            /// </summary>
            private async Task CmdDismissEventLogAsync(EventLogCommentRequest comment)
            {
                if (this.Connectivity.IsNetworkAvailable())
                {
                    await Popup.ShowEventClosingReasonPopupAsync(GetEventClosingReasons(true), async (result, reason, closingComment) =>
                    {
                        if (result == DialogResult.Positive)
                        {
                            if (!string.IsNullOrEmpty(closingComment))
                                comment.Comment = closingComment;

                            // The event is matched by id from the open list; it is null when no
                            // open event carries the id.
                            var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);
                            await _eventLogCommentUseCase.ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters
                            {
                                EventLog = selectedEvent,
                                EventLogComment = comment,
                                IsDismissEnabled = true,
                                ClosingReason = reason,
                            },
                            onCallbackSuccess: () =>
                            {
                                // These steps run only in the use case's success callback, so a
                                // failed dismiss leaves the event on the open list.
                                _eventDataSource.Remove(selectedEvent);
                                // Set before the event reaches the history card, because the
                                // history filter selects events by ClosingReason.
                                selectedEvent.ClosingReason = reason;
                                Popup.ShowSuccessMessageAndAutoHideAsync(Localization.GetString("Text_CloseEventSuccess"));

                                // Update health icon
                                var eventCardIndex = VM.DashboardCards.IndexOf(_eventCard);
                                // A new card over the same data source replaces the old entry so
                                // the card list reports a change; GetDashboardCard also updates
                                // the stored card so the next dismiss finds this entry.
                                VM.DashboardCards[eventCardIndex] = GetDashboardCard();

                                // Update history page contents
                                VM.GetModule<HistoryCardModule>().AddEvent(selectedEvent);
                            });
                        }
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Title_DismissEvent"),
                        Localization.GetString("Error_NetworkNotAvailable"));
                }
            }

            /// <summary>
            /// Posts a comment without dismissing and without a success callback, so the open list
            /// does not change; it requires network.
            /// </summary>
            private async Task CmdPostCommentAsync(EventLogCommentRequest comment)
            {
                if (this.Connectivity.IsNetworkAvailable())
                {
                    var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);
                    await _eventLogCommentUseCase.ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters
                    {
                        EventLog = selectedEvent,
                        EventLogComment = comment,
                        IsDismissEnabled = false
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Title_AddComment"),
                        Localization.GetString("Error_NetworkNotAvailable"));
                }
            }
            /// <summary>
            /// Passes the matched event and the comment to the support use case; it requires
            /// network.
            /// </summary>
            private async Task CmdRequestSupportAsync(EventLogCommentRequest comment)
            {
                if (this.Connectivity.IsNetworkAvailable())
                {
                    var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);
                    await _eventLogRequestSupportUseCase.ExecuteAsync(new EventLogRequestSupportUseCase.Parameters
                    {
                        EventLog = selectedEvent,
                        EventLogComment = comment,
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Title_RequestSupport"),
                        Localization.GetString("Error_NetworkNotAvailable"));
                }
            }
            #endregion

            #region ICardModule Members

            /// <summary>
            /// Every call makes a new card over the same data source and overwrites the stored
            /// card.
            /// </summary>
            public DashboardCard GetDashboardCard()
            {
                return _eventCard = new DashboardCard(DashboardCardType.Event, _eventDataSource);
            }

            /// <summary>
            /// The list is cleared before the query, so the card is empty until the open events for
            /// this asset arrive; they are sorted newest first by creation time and then by
            /// measurement time. With no open events, a selected Event card is moved to
            /// HealthParameter.
            /// </summary>
            public async void InitCardContent()
            {
                _eventDataSource.Clear();

                var events = await _eventRepo.FindAllAsync(p => p.AssetID == VM.Asset.AssetID &&
                                                                p.IsClosed == false);

                if (events.Any())
                    _eventDataSource.AddAll(
                        events.OrderByDescending(e => e.EventLogCreatedOn).ThenByDescending(e => e.MeasurementCreatedOn));
                else if (VM.SelectedCard == DashboardCardType.Event)
                    VM.SelectedCard = DashboardCardType.HealthParameter;
            }

            #endregion
        }

        /// <summary>
        /// Health card: its rows are the measurements marked as health parameters, each with a
        /// status.
        /// </summary>
        private class HealthParamsCardModule : SensorParamsCardModule, ICardModule
        {
            private readonly ObservableCollection<DashboardDataField> _healthParameterDataSource;

            public HealthParamsCardModule()
            {
                _healthParameterDataSource = new ObservableCollection<DashboardDataField>();
            }

            #region ICardModule Members

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.HealthParameter, _healthParameterDataSource);
            }

            /// <summary>
            /// Cleared and refilled synchronously from the current measurements of the asset.
            /// </summary>
            public void InitCardContent()
            {
                _healthParameterDataSource.Clear();

                var values = CreateAssetParametersList(true);
                _healthParameterDataSource.AddAll(values);
            }
            #endregion
        }

        /// <summary>
        /// Operational card: its rows are the measurements not marked as health parameters, and it
        /// also sets whether loading measurements is possible.
        /// </summary>
        private class OperationalParamsCardModule : SensorParamsCardModule, ICardModule
        {
            private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
            private readonly ObservableCollection<DashboardDataField> _operationalParameterDataSource;

            public OperationalParamsCardModule(LoadMeasurementsUseCase loadMeasurementsUseCase)
            {
                _loadMeasurementsUseCase = loadMeasurementsUseCase;
                _operationalParameterDataSource = new ObservableCollection<DashboardDataField>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdLoadMeasurement);
                VM.CreateCommand(CmdShowTrendDataAsync);
            }

            #region Command

            /// <summary>
            /// Routes to SensorMenuModule.LoadMeasurements, so the button and the menu item run the
            /// same job.
            /// </summary>
            private void CmdLoadMeasurement()
            {
                VM.GetModule<SensorMenuModule>().LoadMeasurements();
            }

            /// <returns>True if Popup was presented to user</returns>
            public async Task<bool> ShowLoadMeasurementPopupAsync()
            {
                // The popup appears only when the Operational card is selected and the sensor type
                // at its firmware version supports on-demand collection. The method returns true
                // once the popup call completes, and only the positive button starts a load.
                bool onDemandMeasurementSupported = await VM.Asset.SensorType.HasFeatureAsync(
                    VM.Asset.FirmwareVersion, SensorFeatures.OnDemandDataCollectionRequest);

                if (VM.SelectedCard == DashboardCardType.OperationalParameter && onDemandMeasurementSupported)
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_LoadMeasurement"),
                        Localization.GetString("Load_Measurement_Popup_Message"),
                        Localization.GetString("Button_Skip"),
                        Localization.GetString("Text_Load"),
                        dialogResult =>
                        {
                            if (dialogResult == DialogResult.Positive)
                            {
                                CmdLoadMeasurement();
                            }
                        });

                    return true;
                }

                return false;
            }

            /// <summary>
            /// The trend page gets the asset as its parameter and needs network; without network, a
            /// message is shown instead.
            /// </summary>
            private async Task CmdShowTrendDataAsync()
            {
                if (this.Connectivity.IsNetworkAvailable())
                {
                    await Navigation.GoPageAsync<ITrendDataPage>(VM.Asset);
                }
                else
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Title_TrendData"),
                        Localization.GetString("Error_NetworkNotAvailable"));
                }
            }
            #endregion

            #region ICardModule Members

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.OperationalParameter, _operationalParameterDataSource);
            }

            public void InitCardContent()
            {
                _operationalParameterDataSource.Clear();

                var values = CreateAssetParametersList(false);
                _operationalParameterDataSource.AddAll(values);

                // Recomputed on every refill, because the sensor type key may change after a
                // sensor replacement.
                VM.IsLoadMeasurementsEnabled = IsLoadMeasurementsSupported();
            }

            private bool IsLoadMeasurementsSupported()
            {
                return _loadMeasurementsUseCase.IsSupported(VM.Asset.SensorTypeKey);
            }
            #endregion
        }

        /// <summary>
        /// Shows sensor identity, subscription, sensor properties and firmware features as rows
        /// ordered by sequence number through Add. The sensor, sensor type and firmware details are
        /// cached from the last InitCardContent.
        /// </summary>
        private class SensorCardModule : ViewModelModuleBase<AssetDashboardViewModel>, ICardModule
        {
            private readonly ObservableCollection<DashboardDataField> _sensorDataSource;
            private readonly PackageDropRepository _packageDropRepo;

            private SensorDetailsResponse _sensor;
            private SensorTypeResponse _sensorType;
            private FirmwareDetailsResponse _fwDetails;

            public SensorCardModule(PackageDropRepository packageDropRepository)
            {
                _packageDropRepo = packageDropRepository;
                _sensorDataSource = new ObservableCollection<DashboardDataField>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand<object>(CmdShowSensorItemDetailAsync);
                VM.CreateCommand(CmdUpdateFirmware);
            }

            #region Command

            /// <summary>
            /// Only a firmware feature row with the power saving key opens a detail; other rows and
            /// other data contexts do nothing.
            /// </summary>
            private async Task CmdShowSensorItemDetailAsync(object dataContext)
            {
                if (dataContext is FirmwareSensorFeatureResponse feature)
                {
                    switch (feature.FeatureTypeKey)
                    {
                        case SensorFeatures.PowerSavingMode:
                            await ShowPowerSavingDetailAsync();
                            break;
                    }
                }
            }

            /// <summary>
            /// User-demanded firmware update check, unlike the automatic one started from OnCreate.
            /// </summary>
            private void CmdUpdateFirmware()
            {
                VM.GetModule<SensorMenuModule>().ShowFirmwareUpdate();
            }

            #endregion
            /// <summary>
            /// Refreshes the card and then the dashboard menu, since a changed sensor can change
            /// the menu actions that apply.
            /// </summary>
            public async void OnSensorDataUpdated()
            {
                InitCardContent();
                await VM._dashboardMenu.UpdateMenuAsync(true);
            }

            #region ICardModule Members

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.Sensor, _sensorDataSource);
            }

            /// <summary>
            /// Clears first and then awaits the sensor type and firmware lookups, so the card is
            /// empty until they return. The add order matters only among rows with equal
            /// SequenceNo.
            /// </summary>
            public async void InitCardContent()
            {
                _sensorDataSource.Clear();

                _sensor = VM.Asset?.Sensor;
                _sensorType = await _packageDropRepo.GetSensorTypeAsync(VM.Asset.SensorType);
                _fwDetails = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(VM.Asset.SensorType, VM.Asset.FirmwareVersion);

                AddMainInformations();
                AddSensorSubscription();
                AddSensorProperties();
                AddSensorFeatures();
            }

            /// <summary>
            /// These rows use the default SequenceNo of -1; Add inserts a row before the first row
            /// with a larger number, so equal -1 rows keep this call order.
            /// </summary>
            private void AddMainInformations()
            {
                Add(key: "Text_SensorIdentifier", value: _sensor?.SensorIdentifier);
                Add(key: "Text_SensorType", value: _sensorType?.Description);
                Add(key: "Text_FirmwareVersion", value: _sensor?.FirmwareVersion);
                Add(key: "Text_HardwareRevision", value: _sensor?.Hardware?.HardwareRevisionName);
            }

            /// <summary>
            /// The subscription name row is always added, even with no subscription. The end date
            /// row appears only when IsBasicSubscription is false; a null subscription compares as
            /// null and skips it.
            /// </summary>
            private void AddSensorSubscription()
            {
                var subscription = _sensor?.Subscription;

                // Name
                Add(key: "Text_SubscriptionName", value: subscription?.SubscriptionLevel?.Description);

                // End date
                if (subscription?.IsBasicSubscription == false)
                {
                    // Converted to local time and formatted; a missing end date shows as an empty
                    // string.
                    var endDate = subscription?.EndDate == null ? string.Empty : subscription.EndDate.Value.ToLocalTime().ToStringCultureSafe();
                    Add(key: "Text_SubscriptionExpirationDate", value: endDate);
                }
            }

            /// <summary>
            /// Only visible sensor properties become rows; the localization key is the property key
            /// with a prefix, and the property itself becomes the row's data context.
            /// </summary>
            private void AddSensorProperties()
            {
                _sensor?.Properties?
                        .Where(p => p.PropertyIsVisible)
                        .Foreach(p => Add(
                            key: "SensorProperty_" + p.PropertyKey,
                            value: p.PropertyValue,
                            dataType: p.PropertyDataType.FromPropertyDataType(),
                            sequenceNo: p.PropertyKeySequenceNo,
                            fallbackName: p.PropertyName,
                            dataContext: p
                            ));
            }

            /// <summary>
            /// The feature list comes from the firmware details of the sensor type and version,
            /// while each value comes from the sensor's own features with the same key; a feature
            /// the sensor does not report has a null value.
            /// </summary>
            private void AddSensorFeatures()
            {
                _fwDetails?.SensorFeatures?
                          .Where(IsFeatureVisible)
                          .Foreach(p =>
                          {
                              var featureValue = _sensor?.Features?.FirstOrDefault(f => f.FeatureKey == p.FeatureTypeKey)?.FeatureValue;
                              Add(
                                 key: "SensorFeature_" + p.FeatureTypeKey,
                                 value: FormatFeatureValue(p.FeatureTypeKey, featureValue),
                                 sequenceNo: p.FeatureKeySequenceNo,
                                 fallbackName: p.FeatureTypeName,
                                 hasDetail: HasDetail(p.FeatureTypeKey, featureValue),
                                 dataContext: p
                                 );
                          });
            }

            /// <summary>
            /// A feature must be enabled and visible, and battery percentage is never listed on
            /// this card.
            /// </summary>
            private bool IsFeatureVisible(FirmwareSensorFeatureResponse feature)
            {
                var blacklist = new List<string> { SensorFeatures.BatteryPercentage };
                return feature.IsEnabled && feature.IsVisible && !blacklist.Contains(feature.FeatureTypeKey);
            }

            /// <summary>
            /// Picks a formatter by feature key; any key not listed goes to FormatDefault.
            /// </summary>
            private string FormatFeatureValue(string featureKey, object featureValue)
            {
                return featureKey switch
                {
                    SensorFeatures.SensorMeasurementInterval => FormatTimeSpan(featureValue),
                    SensorFeatures.PowerSavingMode => FormatIsEnabled(featureValue),
                    SensorFeatures.EnableSpeedSync => FormatIsEnabled(featureValue),
                    SensorFeatures.OperatingMode => FormatOperatingMode(featureValue),
                    SensorFeatures.MeasuredCurrent => FormatMeasuredCurrent(featureValue),
                    SensorFeatures.AccelerometerRangeConfiguration => FormatAccelerometerRange(featureValue),
                    SensorFeatures.WirelessHART => FormatHexNumber(featureValue),
                    SensorFeatures.JoinKey => FormatWHJoinKey(featureValue),
                    SensorFeatures.RawDataCollectionRequest => FormatCollectionRequest(featureValue),
                    SensorFeatures.OnDemandDataCollectionRequest => FormatCollectionRequest(featureValue),
                    SensorFeatures.RawDataCollectionResponseMessage => FormatCollectionResponseMassage(featureValue),
                    SensorFeatures.OnDemandDataCollectionResponseMessage => FormatCollectionResponseMassage(featureValue),
                    SensorFeatures.SensorRSSIValue => FormatSensorToGatewayRSSIValue(featureValue),
                    SensorFeatures.RunningStateCalibration => FormatRunningStateCalibration(featureValue),
                    SensorFeatures.BatteryMode => FormatBatteryMode(featureValue),
                    "3AxisVibrationRawData" => FormatIsEnabled(featureValue),
                    _ => FormatDefault(featureValue),
                };
            }

            /// <summary>
            /// Primitive and string values are shown with ToString; null and any other object give
            /// null. For example, an int 5 gives "5", while a model object gives null.
            /// </summary>
            private string FormatDefault(object featureValue)
            {
                if (featureValue != null)
                {
                    var type = featureValue.GetType();
                    if (type.IsPrimitive || type.Equals(typeof(string)))
                        return featureValue.ToString();
                }

                return null;
            }

            /// <summary>
            /// The value is read as minutes; for example "90" becomes a TimeSpan of one hour thirty
            /// minutes before it is turned into text. A value that does not parse shows "-".
            /// </summary>
            private string FormatTimeSpan(object featureValue)
            {
                return ParseUtils.TryParseDouble(featureValue?.ToString(), out double value)
                    ? DateDisplayUtils.TimeSpanToReadableText(TimeSpan.FromMinutes(value), true)
                    : "-";
            }

            /// <summary>
            /// A value that ParseBoolean reads as true shows the Enabled text; every other value,
            /// null included, shows Disabled.
            /// </summary>
            private string FormatIsEnabled(object featureValue)
            {
                return ParseUtils.ParseBoolean(featureValue?.ToString())
                    ? Localization.GetString("Text_Enabled")
                    : Localization.GetString("Text_Disabled");
            }

            /// <summary>
            /// The parsed integer is formatted with the X hex format and prefixed; for example a
            /// parsed 255 gives "0xFF".
            /// </summary>
            private string FormatHexNumber(object featureValue)
            {
                return "0x" + LocalizeUtils.ToString(ParseUtils.ParseInt(featureValue?.ToString()), "X");
            }

            /// <summary>
            /// The integer is cast to the enum and its name forms the key; an integer with no enum
            /// member gives its digits as the name, for example "OpMode_Popup_7".
            /// </summary>
            private string FormatOperatingMode(object featureValue)
            {
                var value = (OperatingMode)ParseUtils.ParseInt(featureValue?.ToString());
                return Localization.GetString($"OpMode_Popup_{value}");
            }

            /// <summary>
            /// The null check runs on the raw value, so a missing value shows "-" whatever the cast
            /// produced.
            /// </summary>
            private string FormatAccelerometerRange(object featureValue)
            {
                var value = (AccelerometerRange)ParseUtils.ParseInt(featureValue?.ToString());
                return featureValue != null
                    ? Localization.GetString($"AccelerometerRange_{value}")
                    : "-";
            }

            /// <summary>
            /// A value that parses to zero gives null, so the row has no value; otherwise it is
            /// formatted with one decimal and followed by the electric current unit symbol, for
            /// example 12.34 gives "12.3" plus the symbol.
            /// </summary>
            private string FormatMeasuredCurrent(object featureValue)
            {
                var value = ParseUtils.ParseFloat(featureValue?.ToString());

                if (value != 0)
                {
                    var unit = VM._measurementUnitUtils.GetUnitSymbol((int)MeasurementUnitGroup.ElectricCurrent);
                    return string.Concat(LocalizeUtils.ToString(value, "F1"), " ", unit);
                }

                return null;
            }

            /// <summary>
            /// A null value stays null; any other value is converted to text before the dashes are
            /// added.
            /// </summary>
            private string FormatWHJoinKey(object featureValue)
            {
                return featureValue?.ToString().GetDashedValue(true);
            }

            /// <summary>
            /// Unlike the response message formatter, there is no "-" branch here; the parsed
            /// number always forms a localization key.
            /// </summary>
            private string FormatCollectionRequest(object featureValue)
            {
                var value = (RawDataCollectionRequestValue)ParseUtils.ParseInt(featureValue?.ToString());

                return Localization.GetString($"CollectionRequest_{value}");
            }

            /// <summary>
            /// A null raw value shows "-"; otherwise the enum name of the status forms the key.
            /// </summary>
            private string FormatCollectionResponseMassage(object featureValue)
            {
                var value = (OnDemandCollectionStatus)ParseUtils.ParseInt(featureValue?.ToString());

                return featureValue != null
                    ? Localization.GetString($"CollectionResponseMessage_{value}")
                    : "-";
            }

            /// <summary>
            /// Only an RSSI model is shown, as its value in dBm, for example -70 gives "-70 dBm";
            /// any other value shows "-".
            /// </summary>
            private string FormatSensorToGatewayRSSIValue(object featureValue)
            {
                return featureValue is RSSIValueFeatureModel feature
                    ? $"{feature.RSSIValue} dBm"
                    : "-";
            }

            /// <summary>
            /// Zero shows "-"; otherwise the float is shown with its default formatting and the g
            /// RMS unit, for example 0.25 gives "0.25 g RMS".
            /// </summary>
            private string FormatRunningStateCalibration(object featureValue)
            {
                var value = ParseUtils.ParseFloat(featureValue?.ToString());

                return value != 0
                    ? $"{value} g RMS"
                    : "-";
            }

            private string FormatBatteryMode(object featureValue)
            {
                var value = (BatteryMode)ParseUtils.ParseInt(featureValue?.ToString());
                return Localization.GetString($"AssetStatusInformation_BatteryMode_{value}");
            }

            /// <summary>
            /// Only a power saving feature whose value reads as true gets a detail arrow; this
            /// matches the one case CmdShowSensorItemDetailAsync handles.
            /// </summary>
            private bool HasDetail(string featureKey, object featureValue)
            {
                return featureKey switch
                {
                    SensorFeatures.PowerSavingMode => featureValue?.ToString().ParseBoolean() == true,
                    _ => false,
                };
            }

            /// <summary>
            /// The schedule is null when the asset has no power saving configuration; the popup's
            /// callback runs SaveBatteryPower on the sensor menu module.
            /// </summary>
            private async Task ShowPowerSavingDetailAsync()
            {
                var schedule = VM.Asset.GetPowerSavingConfiguration()?.WeeklySchedule;
                await Popup.ShowPowerSavingWeekDetailsAsync(schedule, false, (s, e) => VM.GetModule<SensorMenuModule>().SaveBatteryPower());
            }

            /// <summary>
            /// Inserts before the first row whose SequenceNo is larger, or appends when none is.
            /// For example, rows numbered -1, -1, 3, 5 and a new row numbered 4 go to index 3; a
            /// row numbered 3 goes after the existing 3, so equal numbers keep call order.
            /// </summary>
            private void Add(string key, object value, DataType dataType = DataType.String, string format = null, int sequenceNo = -1, string fallbackName = null, bool hasDetail = false, object dataContext = null)
            {
                int index = _sensorDataSource.ToList().FindIndex(p => sequenceNo < p.SequenceNo);
                if (index == -1)
                    index = _sensorDataSource.Count();

                // Debug mode hides the server name behind three dashes, so a missing localization
                // key stands out.
                var fieldName = Configuration.IsDebugMode ? "---" : fallbackName;

                _sensorDataSource.Insert(index, new DashboardDataField
                {
                    Name = Localization.GetString(key) ?? fieldName,
                    Value = value,
                    DataType = dataType,
                    Format = format,
                    SequenceNo = sequenceNo,
                    HasDetail = hasDetail,
                    DataContext = dataContext
                });
            }
            #endregion
        }

        /// <summary>
        /// Keeps every closed event of the asset in _allClosedEvents and shows the subset chosen by
        /// the selected closing-reason filter.
        /// </summary>
        private class HistoryCardModule : EventBaseModule, ICardModule
        {
            private readonly EventRepository _eventRepo;
            private readonly ObservableCollection<EventLogResponse> _historyDataSource;
            private List<EventLogResponse> _allClosedEvents;

            public HistoryCardModule(EventRepository eventRepository)
            {
                _eventRepo = eventRepository;
                _historyDataSource = new ObservableCollection<EventLogResponse>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand<IMenuItemModel>(CmdFilterEventHistory);
            }

            /// <summary>
            /// Needs InitCardContent to have loaded the closed events first. The event goes before
            /// the first event whose MeasurementCreatedOn is earlier than its own; when either date
            /// is missing, that event is not a match. For example, with dates 12:00, 10:00 and a
            /// new 11:00, it lands at index 1; with no earlier date, it is appended.
            /// </summary>
            public void AddEvent(EventLogResponse eventLog)
            {
                // Find insert index
                int index = _allClosedEvents.ToList().FindIndex(p =>
                {
                    DateTime? lhs = p.MeasurementCreatedOn, rhs = eventLog.MeasurementCreatedOn;
                    if (lhs.HasValue && rhs.HasValue)
                        return lhs.GetValueOrDefault() < rhs.GetValueOrDefault();
                    else
                        return false;
                });


                if (index < 0)
                    _allClosedEvents.Add(eventLog);
                else
                    _allClosedEvents.Insert(index, eventLog);

                // Reapplies the current filter so the new event shows only when its closing reason
                // matches or the filter is None.
                CmdFilterEventHistory(VM.SelectedHistoryFilter);
            }

            #region Command

            /// <summary>
            /// The menu item id is the closing reason's numeric value; None shows every closed
            /// event, and any other reason shows only events with that ClosingReason.
            /// </summary>
            private void CmdFilterEventHistory(IMenuItemModel selectedItem)
            {
                _historyDataSource.Clear();
                var closingReason = (EventClosingReason)selectedItem.Id;
                if (closingReason == EventClosingReason.None)
                {
                    _historyDataSource.AddAll(_allClosedEvents);
                }
                else
                {
                    var filteredEvents = _allClosedEvents.Where(p => p.ClosingReason == closingReason);
                    _historyDataSource.AddAll(filteredEvents);
                }
            }

            #endregion

            #region ICardModule Members

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.History, _historyDataSource);
            }

            /// <summary>
            /// Filters include None here, and the first one in Enum.GetValues order (ascending
            /// underlying value) becomes selected. After the query, the closed events are sorted
            /// newest first by creation time and then by measurement time, and all of them are
            /// shown whatever filter is selected.
            /// </summary>
            public async void InitCardContent()
            {
                VM.HistoryFilters = GetEventClosingReasons(false);
                VM.SelectedHistoryFilter = VM.HistoryFilters.FirstOrDefault();
                _historyDataSource.Clear();

                var allClosedEvents = await _eventRepo.FindAllAsync(p => p.AssetID == VM.Asset.AssetID &&
                                                                         p.IsClosed == true);

                _allClosedEvents = allClosedEvents
                    .OrderByDescending(e => e.EventLogCreatedOn)
                    .ThenByDescending(e => e.MeasurementCreatedOn)
                    .ToList();

                _historyDataSource.AddAll(_allClosedEvents);
            }

            #endregion
        }

        /// <summary>
        /// Shared by the event and history cards to build the closing-reason list from the
        /// EventClosingReason enum.
        /// </summary>
        public class EventBaseModule : ViewModelModuleBase<AssetDashboardViewModel>
        {
            /// <summary>
            /// Lists every enum value in ascending order; with the flag set, None and Auto are
            /// removed, which is how the dismiss popup gets its list. Each reason becomes a command
            /// item with a localized name as label, its localized description in UniqueId and its
            /// numeric value as Id.
            /// </summary>
            protected List<IMenuItemModel> GetEventClosingReasons(bool excludeInvalidsToBeSelected)
            {
                var closingReasons = Enum.GetValues(typeof(EventClosingReason))
                                                    .Cast<EventClosingReason>()
                                                    .ToList();

                if (excludeInvalidsToBeSelected)
                {
                    var excludedReasons = new[] { EventClosingReason.None, EventClosingReason.Auto };
                    excludedReasons.Foreach(p => closingReasons.Remove(p));
                }

                var items = closingReasons.Select((p) =>
                    new MenuItemModel
                    {
                        Label = Localization.GetString($"EventClosingReason_Name_{p.ToString()}"),
                        UniqueId = Localization.GetString($"EventClosingReason_Descr_{p.ToString()}"),
                        Id = (int)p,
                        Type = MenuItemType.Command
                    }).ToList<IMenuItemModel>();

                return items;
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// Asset-level menu actions. Many of them open commissioning pages, and
        /// _commissioningScenario must be set before BuildCommissioningParams reads it; the
        /// nameplate read result comes back through the ReadNameplateUseCase callback.
        /// </summary>
        private class AssetMenuModule : MenuModuleBase, ReadNameplateUseCase.ICallback
        {
            private readonly TakeResponsibilityUseCase _takeResponsibilityUseCase;
            private readonly AssetFavoriteUseCase _assetFavoriteUseCase;
            private readonly AddLabelUseCase _addLabelUseCase;
            private readonly DecommissionAssetUseCase _decommissionAssetUseCase;

            private readonly ReadNameplateUseCase _readNameplateUseCase;

            private CommissioningScenario _commissioningScenario;

            public AssetMenuModule(TakeResponsibilityUseCase takeResponsibilityUseCase,
                                    AssetFavoriteUseCase assetFavoriteUseCase,
                                    AddLabelUseCase addLabelUseCase,
                                    DecommissionAssetUseCase decommissionAssetUseCase,
                                    ReadNameplateUseCase readNameplateUseCase)
            {
                _takeResponsibilityUseCase = takeResponsibilityUseCase;
                _assetFavoriteUseCase = assetFavoriteUseCase;
                _addLabelUseCase = addLabelUseCase;
                _decommissionAssetUseCase = decommissionAssetUseCase;

                _readNameplateUseCase = readNameplateUseCase;
            }

            #region Public methods

            /// <summary>
            /// Stops the nameplate read; it is called from OnDestroy and whenever a commissioning
            /// page returns.
            /// </summary>
            public void Disconnect()
            {
                _readNameplateUseCase.Stop();
            }

            /// <summary>
            /// Menu item: Takes responsibility for an asset if assigned to another user
            /// </summary>
            [MenuAction(DashboardMenuAction.TakeResponsibility)]
            public async void TakeAssetResponsibility()
            {
                // Runs inside the Bluetooth operation wrapper with the asset's sensor range, and
                // makes the session user, with their user id and e-mail, the asset's responsible
                // person.
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _takeResponsibilityUseCase.ExecuteAsync(new TakeResponsibilityUseCase.Parameter
                    {
                        Asset = VM.Asset,
                        AssetResponsibleId = SessionStore.AuthSession.UserId,
                        AssetResponsibleName = SessionStore.EmailAddress,
                    });
                }, null, VM.Asset.SensorRange);
            }

            /// <summary>
            /// Menu item: Marks asset as favorite
            /// </summary>
            [MenuAction(DashboardMenuAction.AddToFavorites)]
            public async void AddToFavorite()
            {
                // Both favorite actions run the same use case and differ only in the IsFavorite
                // flag.
                await _assetFavoriteUseCase.ExecuteAsync(new AssetFavoriteUseCase.Parameter { Asset = VM.Asset, IsFavorite = true });
            }

            /// <summary>
            /// Menu item: Removes asset from favorits
            /// </summary>
            [MenuAction(DashboardMenuAction.RemoveFromFavorites)]
            public async void RemoveFromFavorite()
            {
                await _assetFavoriteUseCase.ExecuteAsync(new AssetFavoriteUseCase.Parameter { Asset = VM.Asset, IsFavorite = false });
            }

            /// <summary>
            /// Menu item: Shows details about available spare parts for this model (serial nr)
            /// </summary>
            [MenuAction(DashboardMenuAction.SparePartsInfo)]
            public async void ShowSpareParts()
            {
                // The spare parts page receives only the asset serial number and needs network.
                if (this.Connectivity.IsNetworkAvailable())
                    await Navigation.GoPageAsync<ISparePartsInformationPage>(VM.Asset.SerialNumber);
                else
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_SparePartsInfo"),
                        Localization.GetString("Error_NetworkNotAvailable"));
            }

            /// <summary>
            /// Menu item: Opens the picture list to add or edit the asset photo
            /// </summary>
            [MenuAction(DashboardMenuAction.AddEditPhoto)]
            public async void AddEditPhoto()
            {
                // A sensor type that supports nameplate editing restricts the picture list to
                // nameplate pictures; all other types restrict it to asset type pictures.
                var editNameplateSupported = SetNameplateViewModel.IsSupported(VM.Asset.SensorTypeKey);

                RequestedPictureTypes requestedPictureTypes = editNameplateSupported ? RequestedPictureTypes.RestrictToNameplateTypePictureOnly : RequestedPictureTypes.RestrictToAssetTypePictureOnly;

                await Navigation.GoPageAsync<IPictureListPage>(new AssetPictureParameters
                {
                    Asset = VM.Asset,
                    AssetTypeId = VM.Asset.AssetType,
                    AssetImageSet = VM.Asset,
                    RequestedPictureTypes = requestedPictureTypes
                });
            }

            /// <summary>
            /// Menu item: Ads label to asset
            /// </summary>
            [MenuAction(DashboardMenuAction.AddLabels)]
            public async void AddLabel()
            {
                await _addLabelUseCase.ExecuteAsync(VM.Asset);
            }

            /// <summary>
            /// Menu item: Replaces sensor with a another sensor
            /// </summary>
            [MenuAction(DashboardMenuAction.ReplaceSensor)]
            public async void ReplaceSensor()
            {

                // Without network, an error message is shown and no confirmation follows.
                if (!Connectivity.IsNetworkAvailable())
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_Error"),
                        Localization.GetString("Error_NetworkNotAvailable"));
                    return;
                }

                // A required confirmation popup naming the asset; only the positive button opens
                // the sensor scan.
                await Popup.ShowMessageAsync(
                    Localization.GetString("Title_ReplaceSensor"),
                    string.Format(Localization.GetString("Text_ReplaceSensorDescription"), VM.Asset.AssetName),
                    Localization.GetString("Button_Cancel").ToUpper(),
                    Localization.GetString("Text_Proceed").ToUpper(),
                    result =>
                    {
                        if (result == DialogResult.Positive)
                            NavigateToReplaceSensorPage();
                    }, isRequired: true);
            }

            private async void NavigateToReplaceSensorPage()
            {
                // Sensor utils keyed by sensor type supply the replacement types; when none are
                // registered, only the asset's current sensor type is offered.
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);

                await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters
                {
                    AssetCurrent = VM.Asset,
                    Title = Localization.GetString("Text_ReplaceSensor"),
                    FilterBySensorTypes = sensorUtils?.GetSupportedSensorTypesForReplacement() ?? new[] { VM.Asset.SensorType },
                    Scenario = ScanSensorScenario.ReplaceSensor
                }, OnReturnFromReplaceSensorPage);
            }

            /// <summary>
            /// The sensor card and menu refresh only when the scan page reports changed sensor
            /// data.
            /// </summary>
            private void OnReturnFromReplaceSensorPage(object data)
            {
                var parameters = data as ScanSensorParameters;
                if (parameters.IsSensorDataChanged)
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            /// <summary>
            /// Menu item: Decommissions asset
            /// </summary>
            [MenuAction(DashboardMenuAction.DecommissionAsset)]
            public async void DecommissionAsset()
            {
                await _decommissionAssetUseCase.ExecuteAsync(new DecommissionAssetUseCase.Parameter { Asset = VM.Asset });
            }

            /// <summary>
            /// Menu item: Transfers asset. Opens TransferName view
            /// </summary>
            [MenuAction(DashboardMenuAction.TransferAsset)]
            public async void TransferAsset()
            {
                TransferAssetParameters parameters = new TransferAssetParameters
                {
                    Asset = VM.Asset
                };

                await Navigation.GoPageAsync<ITransferAssetPage>(parameters);
            }


            /// <summary>
            /// Menu item: Opens the view where the user can set frequency/quantity
            /// </summary>
            [MenuAction(DashboardMenuAction.Regreasing)]
            public void ConfigureRegreasing()
            {
                // Gearing assets get the gear regreasing text; every other asset type gets the
                // bearing text.
                var message = VM.Asset.AssetType == AssetTypeId.Gearing ? Localization.GetString("Regreasing_PopUp") :
                                                                    Localization.GetString("RegreasingBearing_PopUp");

                ShowRegreasingPopup(Localization.GetString("Title_Regreasing"), message);
            }

            /// <summary>
            /// Menu item: Opens the view where the user can set oil change frequency/quantity
            /// </summary>
            [MenuAction(DashboardMenuAction.ConfigureOilChange)]
            public void ConfigureOilChange()
            {
                ShowRegreasingPopup(Localization.GetString("Title_ConfigureOilChange"),
                                    Localization.GetString("OilChange_PopUp"));
            }

            [MenuAction(DashboardMenuAction.EditAssetInformation)]
            public async void EditAssetInformation()
            {
                // The scenario is stored before the parameters are built, since
                // BuildCommissioningParams reads it.
                _commissioningScenario = CommissioningScenario.EditAssetInfo;
                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetAssetInfoPage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            /// <summary>
            /// Menu item: Opens the mounting information view with the current asset's data
            /// </summary>
            [MenuAction(DashboardMenuAction.EditMountingInformation)]
            public async void EditMountingInformation()
            {
                _commissioningScenario = CommissioningScenario.EditMountingInfo;
                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetAssetMountingPage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            /// <summary>
            /// Menu item: Shows warning popup so user knows he has to replace cartridge.
            /// </summary>
            [MenuAction(DashboardMenuAction.ReplaceCartridge)]
            public async void ReplaceCartridge()
            {
                // The scenario is set only on the positive button, so cancelling leaves the
                // previous scenario in place.
                await Popup.ShowMessageAsync(
                    Localization.GetString("Text_ReplaceCartridge"),
                    Localization.GetString("Text_ReplaceCartridgeDescription"),
                    Localization.GetString("Button_Cancel"),
                    Localization.GetString("Text_Proceed"),
                    result =>
                    {
                        if (result == DialogResult.Positive)
                        {
                            _commissioningScenario = CommissioningScenario.ReplaceCartridge;
                            ReadNameplate();
                        }
                    });
            }

            /// <summary>
            /// Menu item: Opens a flow to set new nameplate information.
            /// </summary>
            [MenuAction(DashboardMenuAction.EditNameplateInformation)]
            public void EditNameplateInformation()
            {
                // The nameplate read continues in OnReadNameplateFinish, which uses the scenario
                // set here.
                _commissioningScenario = CommissioningScenario.EditNameplateInfo;
                ReadNameplate();
            }

            /// <summary>
            /// Keeps the connection open after the read and passes the current asset properties as
            /// the nameplate to restore; the results come back through this module's ICallback
            /// methods.
            /// </summary>
            private async void ReadNameplate()
            {
                await _readNameplateUseCase.ExecuteAsync(new ReadNameplateUseCase.Parameter
                {
                    Asset = VM.Asset,
                    AutoConnectionClose = false,
                    NameplateToBeRestored = new NameplateData(VM.Asset.AssetProperties)
                }, this);
            }

            /// <summary>
            /// Builds parameters from the read result, so the nameplate page gets the read
            /// nameplate and firmware version under whichever scenario was set before the read.
            /// </summary>
            async void ReadNameplateUseCase.ICallback.OnReadNameplateFinish(Result result)
            {
                var parameters = BuildCommissioningParams(result);
                await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            void ReadNameplateUseCase.ICallback.OnReadNameplateFail()
            {

            }

            void ReadNameplateUseCase.ICallback.OnCommandProgress(string newStatus)
            {

            }

            /// <summary>
            /// Menu item: Open commissioning dashboard view to configure wireless protocol type, band, etc.
            /// </summary>
            [MenuAction(DashboardMenuAction.EditAdditionalInformation)]
            public async void EditAdditionalInformation()
            {
                // Uses the nameplate page without a read result, so the nameplate is null and the
                // firmware version comes from the asset.
                _commissioningScenario = CommissioningScenario.EditAdditionalInfo;
                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }
            #endregion

            #region Private methods

            /// <summary>
            /// Without a read result, Nameplate is null and FirmwareVersion falls back to the
            /// asset's; the plant is the one OnStart loaded, and the asset's DeviceID serves as
            /// sensor identifier.
            /// </summary>
            private CommissioningParameters BuildCommissioningParams(Result nameplateResult = null)
            {
                return new CommissioningParameters
                {
                    Scenario = _commissioningScenario,
                    Asset = VM.Asset,
                    Plant = VM._plant,
                    SensorTypeKey = VM.Asset.SensorTypeKey,
                    Nameplate = nameplateResult?.Nameplate,
                    FirmwareVersion = nameplateResult?.FirmwareVersion ?? VM.Asset.FirmwareVersion,
                    SensorIdentifier = VM.Asset.DeviceID
                };
            }

            /// <summary>
            /// When the page reports an updated asset, the asset card and the sensor card (with the
            /// menu) are refreshed; otherwise nothing changes.
            /// </summary>
            private void OnReturnFromSetAssetOrNameplatePage(object data)
            {
                Disconnect(); // Prevents issues when going from setAsset/setNP to sensorCreds
                var parameters = data as CommissioningParameters;
                if (parameters.IsAssetUpdatedResult)
                {
                    VM.GetModule<AssetCardModule>().OnAssetDataUpdated();
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
                }
            }

            /// <summary>
            /// Regreasing and oil change share this popup; both open the nameplate page with the
            /// EditRegreasing scenario, and only after the configure button.
            /// </summary>
            private async void ShowRegreasingPopup(string title, string message)
            {
                await Popup.ShowMessageAsync(title, message,
                                            Localization.GetString("Button_Cancel"),
                                            Localization.GetString("Button_Configure"),
                                            async result =>
                                            {
                                                if (result == DialogResult.Positive)
                                                {
                                                    _commissioningScenario = CommissioningScenario.EditRegreasing;
                                                    var parameters = BuildCommissioningParams();
                                                    await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
                                                }
                                            });
            }
            #endregion
        }

        /// <summary>
        /// Sensor-level menu actions; each use case reports back through its ICallback, and the
        /// success callbacks refill the cards whose data changed.
        /// </summary>
        private class SensorMenuModule : MenuModuleBase,
                                         ShowFirmwareUpdateUseCase.ICallback,
                                         RetrieveRawDataUseCase.ICallback,
                                         SetPowerSavingUseCase.ICallback,
                                         SetMeasurementIntervalUseCase.ICallback,
                                         SetAccelerometerRangeUseCase.ICallback,
                                         WriteSensorCalibratedDataUseCase.ICallback,
                                         ActivateSubscriptionUseCase.ICallback,
                                         SetupWirelessHartUseCase.ICallback,
                                         SynchronizeMasterSlaveUseCase.ICallback,
                                         LoadMeasurementsUseCase.ICallback,
                                         ConfigureTriAxisRawDataUseCase.ICallback
        {
            private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
            private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
            private readonly ActivateSubscriptionUseCase _activateSubscriptionUseCase;
            private readonly SetMeasurementIntervalUseCase _setMeasurementIntervalUseCase;
            private readonly SetAccelerometerRangeUseCase _setAccelerometerRangeUseCase;
            private readonly WriteSensorCalibratedDataUseCase _writeSensorCalibratedDataUseCase;
            private readonly ChangePasswordUseCase _changePasswordUseCase;
            private readonly RetrieveRawDataUseCase _retrieveRawDataUseCase;
            private readonly CalibrateRotatingDirectionUseCase _calibrateRotationDirectionUseCase;
            private readonly ShowFirmwareUpdateUseCase _showFirmwareUpdateUseCase;
            private readonly CalibrateRunningStateUseCase _runningStateUseCase;
            private readonly SetOperatingModeUseCase _setOperatingModeUseCase;
            private readonly SetupWirelessHartUseCase _setupWirelessHartUseCase;
            private readonly SynchronizeMasterSlaveUseCase _synchronizeMasterSlaveUseCase;
            private readonly LaunchAdvancedMeasurementUseCase _launchAdvancedMeasurementUseCase;
            private readonly PurgeUseCase _purgeUseCase;
            private readonly ConfigureTriAxisRawDataUseCase _configureTriAxisRawDataUseCase;

            public SensorMenuModule(LoadMeasurementsUseCase loadMeasurementsUseCase,
                                    SetPowerSavingUseCase setPowerSavingUseCase,
                                    ActivateSubscriptionUseCase activateSubscriptionUseCase,
                                    SetMeasurementIntervalUseCase setMeasurementIntervalUseCase,
                                    SetAccelerometerRangeUseCase setAccelerometerRangeUseCase,
                                    WriteSensorCalibratedDataUseCase writeSensorCalibratedDataUseCase,
                                    ChangePasswordUseCase changePasswordUseCase,
                                    RetrieveRawDataUseCase retrieveRawDataUseCase,
                                    CalibrateRotatingDirectionUseCase calibrateRotatingDirectionUseCase,
                                    ShowFirmwareUpdateUseCase showFirmwareUpdateUseCase,
                                    CalibrateRunningStateUseCase calibrateRunningStateUseCase,
                                    SetOperatingModeUseCase setOperatingModeUseCase,
                                    SetupWirelessHartUseCase setupWirelessHartUseCase,
                                    SynchronizeMasterSlaveUseCase synchronizeMasterSlaveUseCase,
                                    LaunchAdvancedMeasurementUseCase preAdvancedMeasurementUseCase,
                                    PurgeUseCase purgeUseCase,
                                    ConfigureTriAxisRawDataUseCase configureTriAxisRawDataUseCase)
            {
                _loadMeasurementsUseCase = loadMeasurementsUseCase;
                _setPowerSavingUseCase = setPowerSavingUseCase;
                _activateSubscriptionUseCase = activateSubscriptionUseCase;
                _setMeasurementIntervalUseCase = setMeasurementIntervalUseCase;
                _setAccelerometerRangeUseCase = setAccelerometerRangeUseCase;
                _writeSensorCalibratedDataUseCase = writeSensorCalibratedDataUseCase;
                _changePasswordUseCase = changePasswordUseCase;
                _retrieveRawDataUseCase = retrieveRawDataUseCase;
                _calibrateRotationDirectionUseCase = calibrateRotatingDirectionUseCase;
                _showFirmwareUpdateUseCase = showFirmwareUpdateUseCase;
                _runningStateUseCase = calibrateRunningStateUseCase;
                _setOperatingModeUseCase = setOperatingModeUseCase;
                _setupWirelessHartUseCase = setupWirelessHartUseCase;
                _synchronizeMasterSlaveUseCase = synchronizeMasterSlaveUseCase;
                _launchAdvancedMeasurementUseCase = preAdvancedMeasurementUseCase;
                _purgeUseCase = purgeUseCase;
                _configureTriAxisRawDataUseCase = configureTriAxisRawDataUseCase;
            }

            #region Public methods

            /// <summary>
            /// Menu item: Loads measurements from sensor
            /// </summary>
            [MenuAction(DashboardMenuAction.LoadMeasurement)]
            public async void LoadMeasurements()
            {
                // The static IsExecuting check keeps a second load from starting while one is
                // running, whether it was started from the menu, the card button or the
                // measurement interval callback.
                if (!LoadMeasurementsUseCase.IsExecuting())
                {
                    await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
                    {
                        Asset = VM.Asset,
                        SelfTestRequest = true,
                        AutoConnectionClose = true,
                        MeasurementOnDemand = await VM.Asset.SensorType.HasFeatureAsync(VM.Asset.FirmwareVersion, SensorFeatures.OnDemandDataCollectionRequest),
                        NameplateToBeRestored = new NameplateData(VM.Asset.AssetProperties),
                        ApplyConnectionImprovementConfig = true
                    }, this);
                }
            }

            void LoadMeasurementsUseCase.ICallback.OnCommandProgress(string newStatus)
            {

            }

            /// <summary>
            /// Refills both measurement cards and raises the waiting flag, because the newly loaded
            /// measurements replace the default timestamps.
            /// </summary>
            void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurementsResult result)
            {
                var operationalCard = VM.GetModule<OperationalParamsCardModule>();
                var healthCard = VM.GetModule<HealthParamsCardModule>();
                operationalCard.InitCardContent();
                healthCard.InitCardContent();

                VM.RaiseWaitingForData();
            }

            void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
            {
            }

            /// <summary>
            /// Opens popup with useful information about why the firmware update is required.
            /// </summary>
            [MenuAction(DashboardMenuAction.UpdateFirmware)]
            public void UpdateFirmware()
            {
                // With no sensor utils registered for the type, the update is shown directly; an
                // inactive sensor gets the out-of-range or activation popup instead.
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);
                if (sensorUtils == null || sensorUtils.IsSensorActive(VM.Asset))
                    ShowFirmwareUpdate();
                else
                    ShowSensorOutOfRangeOrDeactivatedPopup();
            }

            /// <summary>
            /// OnCreate calls this with false for the automatic check; the menu and card paths use
            /// the default true.
            /// </summary>
            public async void ShowFirmwareUpdate(bool isUserDemanded = true)
            {
                await _showFirmwareUpdateUseCase.ExecuteAsync(new ShowFirmwareUpdateUseCase.Parameter
                {
                    Asset = VM.Asset,
                    IsUserDemanded = isUserDemanded
                }, this);
            }

            /// <summary>
            /// The update menu item is removed once no update is available, and every card is
            /// refilled so the new firmware version appears.
            /// </summary>
            void ShowFirmwareUpdateUseCase.ICallback.OnFirmwareUpdateDone()
            {
                if (!VM.Asset.FirmwareUpdate.UpdateAvailable)
                    VM._dashboardMenu.RemoveMenuItem(DashboardMenuAction.UpdateFirmware);

                VM.Asset.FirmwareUpdate = VM.Asset.FirmwareUpdate;
                VM.InitCardsContent();
            }

            /// <summary>
            /// Menu item: Retrieve raw data request.
            /// Shows popup with parameters. When saved these will be requested from the sensor
            /// At the end it downloads the raw data binary file. 
            /// </summary>
            [MenuAction(DashboardMenuAction.RetrieveRawData)]
            public async void RetrieveRawData()
            {
                // The request parameters come from the asset's raw data collection feature and are
                // null when the feature is missing or holds another type.
                await _retrieveRawDataUseCase.ExecuteAsync(new RetrieveRawDataUseCase.Parameter
                {
                    Asset = VM.Asset,
                    RequestParameters = GetRawDataRequestParametersFeatureValue()
                }, this);
            }

            void RetrieveRawDataUseCase.ICallback.OnRetrieveRawDataEnd(RetrieveRawDataUseCase.Result result)
            {
                // A missing auth session counts as a non-admin user.
                var isNotAdminUser = SessionStore.AuthSession?.IsAdmin != true;

                // Both sides are evaluated; the menu item is removed only for a successful
                // retrieval by a non-admin user.
                if (result == RetrieveRawDataUseCase.Result.Success & isNotAdminUser)
                    VM._dashboardMenu.RemoveMenuItem(DashboardMenuAction.RetrieveRawData);
                // The sensor card shows the raw data's status that the job posted.
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            /// <summary>
            /// Menu item: Advanced anchor measurement through mobil app
            /// </summary>
            [MenuAction(DashboardMenuAction.AdvancedMeasurement)]
            public async void LoadAdvancedMeasurements()
            {
                await _launchAdvancedMeasurementUseCase.ExecuteAsync(new LaunchAdvancedMeasurementUseCase.Parameters
                {
                    Asset = VM.Asset
                });
            }

            /// <summary>
            /// Menu item: Saves power by enabling power saving feature flag
            /// </summary>
            [MenuAction(DashboardMenuAction.SaveBatteryPower)]
            public async void SaveBatteryPower()
            {
                // Also started from the power saving detail popup on the sensor card.
                await _setPowerSavingUseCase.ExecuteAsync(new SetPowerSavingUseCase.Parameter
                {
                    Asset = VM.Asset,
                }, this);
            }

            void SetPowerSavingUseCase.ICallback.OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature)
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            void SetPowerSavingUseCase.ICallback.OnPowerSavingFail()
            {

            }

            /// <summary>
            /// Menu item: Set measurement interval
            /// </summary>
            [MenuAction(DashboardMenuAction.SetMeasurementInterval)]
            public async void SetMeasurementInterval()
            {
                await _setMeasurementIntervalUseCase.ExecuteAsync(new EditSensorConfigUseCaseBase.Parameter
                {
                    Asset = VM.Asset,
                }, this);
            }

            /// <summary>
            /// A new interval can require fresh measurements; the follow-up load is still subject
            /// to the IsExecuting guard.
            /// </summary>
            void SetMeasurementIntervalUseCase.ICallback.OnSetMeasurementIntervalSuccess(bool isLoadMeasurementsRequired)
            {
                VM.GetModule<SensorCardModule>().InitCardContent();

                if (isLoadMeasurementsRequired)
                    LoadMeasurements();
            }

            /// <summary>
            /// Menu item: Set accelerometer range
            /// </summary>
            [MenuAction(DashboardMenuAction.SetAccelerometerRange)]
            public async void SetAccelerometerRange()
            {
                await _setAccelerometerRangeUseCase.ExecuteAsync(new EditSensorConfigUseCaseBase.Parameter
                {
                    Asset = VM.Asset,
                }, this);
            }

            void SetAccelerometerRangeUseCase.ICallback.OnSetAccelerometerRangeSuccess()
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            /// <summary>
            /// Menu item: Opens popup with value input for user
            /// </summary>
            [MenuAction(DashboardMenuAction.SetMeasuredCurrent)]
            public async void SetMeasuredCurrent()
            {
                await _writeSensorCalibratedDataUseCase.ExecuteAsync(new WriteSensorCalibratedDataUseCase.Parameter
                {
                    Asset = VM.Asset,
                }, this);
            }

            void WriteSensorCalibratedDataUseCase.ICallback.OnWriteCalibratedDataSuccess()
            {
                VM.GetModule<AssetCardModule>().InitCardContent(); // measured current is also on asset card
            }

            void WriteSensorCalibratedDataUseCase.ICallback.OnWriteCalibratedDataFail()
            {
            }

            void WriteSensorCalibratedDataUseCase.ICallback.OnCommandProgress(string newStatus)
            {

            }

            /// <summary>
            /// Menu item: Trial subscription activation
            /// </summary>
            [MenuAction(DashboardMenuAction.ActivateSubscription)]
            public async void ActivateSubscription()
            {
                // Passes the sensor details instead of the asset; on success the sensor card shows
                // the new subscription.
                await _activateSubscriptionUseCase.ExecuteAsync(new ActivateSubscriptionUseCase.Parameters
                {
                    SensorDetail = VM.Asset.Sensor,
                }, this);
            }

            void ActivateSubscriptionUseCase.ICallback.OnActivationSuccess(SensorSubscriptionDetailsResponse subscription)
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            /// <summary>
            /// Menu item: To change the Admin Password. Not possible over AIRSO. Only available for wired sensors
            /// </summary>
            [MenuAction(DashboardMenuAction.ChangePassword)]
            public async void ChangePassword()
            {
                // Same activity gate as UpdateFirmware; the use case runs without a callback, so
                // the cards are not refreshed afterwards.
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);
                if (sensorUtils == null || sensorUtils.IsSensorActive(VM.Asset))
                {
                    await _changePasswordUseCase.ExecuteAsync(new ChangePasswordUseCase.Parameter { Asset = VM.Asset }, null);
                }
                else
                {
                    ShowSensorOutOfRangeOrDeactivatedPopup();
                }
            }

            /// <summary>
            /// Menu item: Calibrate rotation direction
            /// </summary>
            [MenuAction(DashboardMenuAction.CalibrateDirection)]
            public async void SetRotationDirection()
            {
                await _calibrateRotationDirectionUseCase.ExecuteAsync(new CalibrateRotatingDirectionUseCase.Parameter { Asset = VM.Asset }, null);
            }

            /// <summary>
            /// Menu item: Starts sensor scanning and for master-slave synchronization. 
            /// </summary>
            [MenuAction(DashboardMenuAction.SetMasterSlaveSync)]
            public async void EnableMasterSlaveSynchronization()
            {
                // Opens the sensor scan inside the Bluetooth wrapper, filtered to SmartSensor
                // types for the master-slave scenario.
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters
                    {
                        AssetCurrent = VM.Asset,
                        Title = Localization.GetString("Text_SyncSpeed"),
                        FilterBySensorTypes = new[] { SensorType.SmartSensor },
                        Scenario = ScanSensorScenario.SyncMasterSlave,
                    }, OnReturnFromSensorScanPage);
                }, null, VM.Asset.SensorRange);
            }

            /// <summary>
            /// The sensor card and menu refresh only when the scan page reports changed sensor
            /// data.
            /// </summary>
            private void OnReturnFromSensorScanPage(object data)
            {
                var parameters = data as ScanSensorParameters;
                if (parameters.IsSensorDataChanged)
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            /// <summary>
            /// Menu item: PopUp Message is shown to confirm removing the Master-Slave syncronisation.
            /// </summary>
            [MenuAction(DashboardMenuAction.RemoveMasterSlaveSync)]
            public async void DisableMasterSlaveSynchronization()
            {
                // Runs the sync use case with Enable false and this asset as the slave; success
                // refreshes the sensor card and menu.
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _synchronizeMasterSlaveUseCase.ExecuteAsync(new SynchronizeMasterSlaveUseCase.Parameter
                    {
                        Enable = false,
                        SlaveAsset = VM.Asset
                    }, this);
                }, null, VM.Asset.SensorRange);
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveSuccess()
            {
                VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveFail(string message)
            {
            }

            /// <summary>
            /// Menu item: Shows calibration popup on dashboard
            /// </summary>
            [MenuAction(DashboardMenuAction.CalibrateRunningState)]
            public async void OpenCalibrateRunningStateWizard()
            {
                await _runningStateUseCase.ExecuteAsync(new CalibrateRunningStateUseCase.Parameters
                {
                    Asset = VM.Asset,
                });
            }

            /// <summary>
            /// Menu item: Change operating mode between fast, medium, slow on TRIAX sensors.
            /// </summary>
            [MenuAction(DashboardMenuAction.ChangeOperatingMode)]
            public async void ChangeOperatingMode()
            {
                await _setOperatingModeUseCase.ExecuteAsync(new SetOperatingModeUseCase.Parameter
                {
                    Asset = VM.Asset,
                });
            }

            /// <summary>
            /// Menu item: Set sensors wireless / hart mode.
            /// </summary>
            [MenuAction(DashboardMenuAction.SetupWirelessHart)]
            public async void SetupWirelessHart()
            {
                // Unlike UpdateFirmware and ChangePassword, this check calls IsSensorActive on the
                // resolved utils without the null branch.
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);
                if (sensorUtils.IsSensorActive(VM.Asset))
                {
                    await _setupWirelessHartUseCase.ExecuteAsync(new SetupWirelessHartUseCase.Parameter
                    {
                        Asset = VM.Asset
                    }, this);
                }
                else
                {
                    ShowSensorOutOfRangeOrDeactivatedPopup();
                }
            }

            void SetupWirelessHartUseCase.ICallback.OnSetupWirelessHartSuccess()
            {
                VM.GetModule<SensorCardModule>().InitCardContent(); // wireless mode is also on sensor card
            }

            /// <summary>
            /// Menu Item: Stimulates the sensor to exit a hospted mode as fast as possible.
            /// </summary>
            [MenuAction(DashboardMenuAction.Purge)]
            public async void Purge()
            {
                await _purgeUseCase.ExecuteAsync(new PurgeUseCase.Parameter()
                {
                    Asset = VM.Asset,
                });
            }

            /// <summary>
            /// Menu Item: Configures sensor to acquire triaxial raw data with the normal measurement inteval.
            /// </summary>
            [MenuAction(DashboardMenuAction.ConfigureTriAxisRawData)]
            public async void ConfigureTriAxisRawData()
            {
                await _configureTriAxisRawDataUseCase.ExecuteAsync(new EditSensorConfigUseCaseBase.Parameter
                {
                    Asset = VM.Asset,
                }, this);
            }

            void ConfigureTriAxisRawDataUseCase.ICallback.OnConfigureTriAxisRawDataSuccess()
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            [MenuAction(DashboardMenuAction.ShowChannelConfiguration)]
            public async void ShowChannelConfiguration()
            {
                // A missing channel configuration feature, or one of another type, shows a generic
                // error instead of the details popup.
                var channelConfiguration = GetChannelConfigurationFeatureValue();
                if (channelConfiguration == null)
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_Error"),
                        Localization.GetString("Error_Common"));
                }
                else
                {
                    await Popup.ShowCommissioningChannelDetailsPopupAsync(channelConfiguration);
                }
            }

            /// <summary>
            /// Also runs from OnDestroy; it stops the load measurements, measurement interval,
            /// calibrated data, rotation direction and advanced measurement jobs.
            /// </summary>
            [MenuAction(DashboardMenuAction.Disconnect)]
            public void Disconnect()
            {
                _loadMeasurementsUseCase.Stop();
                _setMeasurementIntervalUseCase.Stop();
                _writeSensorCalibratedDataUseCase.Stop();
                _calibrateRotationDirectionUseCase.Stop();
                _launchAdvancedMeasurementUseCase.Stop();
            }
            #endregion

            #region Private methods

            /// <summary>
            /// The activate button leads to sensor activation for this sensor type and device,
            /// whose end action returns to the asset dashboard page.
            /// </summary>
            private async void ShowSensorOutOfRangeOrDeactivatedPopup()
            {
                await Popup.ShowMessageAsync(
                    Localization.GetString("Text_Error"),
                    Localization.GetString("Error_SensorRangeOrNfc"),
                    Localization.GetString("Text_Cancel"),
                    Localization.GetString("Text_Activate"),
                    async response =>
                    {
                        if (response == DialogResult.Positive)
                        {
                            await Navigation.GoPageAsync<ISensorActivationSelectionPage>(new ActivationParameters
                            {
                                SensorTypeKey = VM.Asset.SensorTypeKey,
                                SensorId = VM.Asset.DeviceID,
                                EndAction = () => Navigation.ReturnPageAsync<IAssetDashboardPage>()
                            });
                        }
                    });
            }

            /// <summary>
            /// The as cast gives null when the feature value is not a raw data request model.
            /// </summary>
            private RawDataCollectionRequestsModel GetRawDataRequestParametersFeatureValue()
            {
                var feature = VM.Asset.GetFeature(SensorFeatures.RawDataCollectionParameters);
                return feature?.FeatureValue as RawDataCollectionRequestsModel;
            }

            /// <summary>
            /// The as cast gives null when the feature value is not a ProfileConnectionInfo, which
            /// ShowChannelConfiguration reports as an error.
            /// </summary>
            private ProfileConnectionInfo GetChannelConfigurationFeatureValue()
            {
                var feature = VM.Asset.GetFeature(SensorFeatures.ChannelConfiguration);
                return feature?.FeatureValue as ProfileConnectionInfo;
            }
            #endregion
        }
        #endregion
    }
}
