/*
 * Shows and collects asset details during sensor commissioning, and changes its fields and final
 * step according to a scenario object. OnCreate reads the CommissioningParameters from navigation,
 * resolves the ISensorCommissioning for the sensor type, picks the scenario, and fills the
 * entries, picture, asset groups and plant list. The Done command copies the entered values back
 * into the same parameters object. It may first create a plant for the selected entry, then hands
 * over to the scenario's Complete. Each nested scenario reaches this view model's private state
 * through VM. The barcode scan hands back its result through a parameters object shared with the
 * scan page, which OnStart picks up.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements AddPlantUseCase.ICallback so that AddSiteAsPlantAsync can pass itself to the use
    /// case and finish the flow from the success callback.
    /// </summary>
    public class SetAssetInfoViewModel : CompositePageBaseViewModel<CommissioningScenario, ISetAssetInfoScenario>,
        AddPlantUseCase.ICallback
    {
        private readonly PackageDropRepository _packageDropRepo;
        private readonly AssetGroupRepository _assetGroupRepo;
        private readonly AddPlantUseCase _addPlantUseCase;
        private readonly GetPlantMenuItemsUseCase _getPlantMenuItemsUseCase;
        private readonly GoToAddPlantUseCase _goToAddPlantUseCase;
        /// <summary>
        /// Set once in OnCreate and both input and output: DoneAsync writes the entered values back
        /// into it, and the nested scenarios read it through VM.
        /// </summary>
        private CommissioningParameters _parameters;
        /// <summary>
        /// Built on the first picture command and then reused, so later visits to the picture page
        /// see the same image set and unsaved results; AddAssetScenario reads UnsavedPicturesResult
        /// from it.
        /// </summary>
        private AssetPictureParameters _pictureParameters;
        /// <summary>
        /// Non-null only from launching a scan until HandleQRCode clears it; while set, it also
        /// stops a second scan from being started.
        /// </summary>
        private BarcodeScanParameters _barcodeScanParameters;
        /// <summary>
        /// Resolved in OnCreate from the sensor type key; its flags decide whether the serial
        /// number and add-plant entries appear.
        /// </summary>
        private ISensorCommissioning _sensorCommissioning;

        /// <summary>
        /// Done is guarded by CanDone and the picture command by AddPictureEnabled; the other
        /// commands have no guard.
        /// </summary>
        public SetAssetInfoViewModel(AddPlantUseCase addPlantUseCase, GetPlantMenuItemsUseCase getPlantMenuItemsUseCase, GoToAddPlantUseCase goToAddPlantUseCase, PackageDropRepository packageDropRepository, AssetGroupRepository assetGroupRepository, IEnumerable<ISetAssetInfoScenario> scenarios)
            : base(scenarios)
        {
            _addPlantUseCase = addPlantUseCase;
            _getPlantMenuItemsUseCase = getPlantMenuItemsUseCase;
            _goToAddPlantUseCase = goToAddPlantUseCase;
            _packageDropRepo = packageDropRepository;
            _assetGroupRepo = assetGroupRepository;

            CreateCommand(CmdDoneAsync, CanDone);
            CreateCommand(CmdAddAssetPictureAsync, () => AddPictureEnabled);
            CreateCommand(CmdAddPlantAsync);
            CreateCommand(CmdReadAssetSerialNoQrCodeAsync);
            CreateCommand<IMenuItemModel>(CmdSelectPlant);
        }

        /// <summary>
        /// Filled only when ShowPlant is true; otherwise it stays unset.
        /// </summary>
        public List<IMenuItemModel> PlantList
        {
            get => Get<List<IMenuItemModel>>(nameof(PlantList));
            set => Set(value, nameof(PlantList));
        }

        public string AssetName
        {
            get => Get<string>(nameof(AssetName));
            set => Set(value, nameof(AssetName));
        }

        /// <summary>
        /// Each assignment, including those from InitializeEntries and a scanned QR code,
        /// recomputes SerialNumberWarning.
        /// </summary>
        public string SerialNumber
        {
            get => Get<string>(nameof(SerialNumber));
            set
            {
                Set(value, nameof(SerialNumber));
                UpdateSerialNumberWarning();
            }
        }

        public string ExternalReference
        {
            get => Get<string>(nameof(ExternalReference));
            set => Set(value, nameof(ExternalReference));
        }

        public string Description
        {
            get => Get<string>(nameof(Description));
            set => Set(value, nameof(Description));
        }

        public IMenuItemModel SelectedPlant
        {
            get => Get<IMenuItemModel>(nameof(SelectedPlant));
            set => Set(value, nameof(SelectedPlant));
        }

        public string PageTitle
        {
            get => Get<string>(nameof(PageTitle));
            set => Set(value, nameof(PageTitle));
        }

        public bool AddPictureEnabled
        {
            get => Get<bool>(nameof(AddPictureEnabled));
            set => Set(value, nameof(AddPictureEnabled));
        }

        public bool ShowAssetName
        {
            get => Get<bool>(nameof(ShowAssetName));
            set => Set(value, nameof(ShowAssetName));
        }

        public bool ShowSerialNumber
        {
            get => Get<bool>(nameof(ShowSerialNumber));
            set => Set(value, nameof(ShowSerialNumber));
        }

        public bool ShowSerialNumberQR
        {
            get => Get<bool>(nameof(ShowSerialNumberQR));
            set => Set(value, nameof(ShowSerialNumberQR));
        }

        public bool ShowPlant
        {
            get => Get<bool>(nameof(ShowPlant));
            set => Set(value, nameof(ShowPlant));
        }

        public bool ShowAddPlant
        {
            get => Get<bool>(nameof(ShowAddPlant));
            set => Set(value, nameof(ShowAddPlant));
        }

        public bool ShowAssetGroup
        {
            get => Get<bool>(nameof(ShowAssetGroup));
            set => Set(value, nameof(ShowAssetGroup));
        }

        public bool ShowExternalReference
        {
            get => Get<bool>(nameof(ShowExternalReference));
            set => Set(value, nameof(ShowExternalReference));
        }

        public bool ShowDescription
        {
            get => Get<bool>(nameof(ShowDescription));
            set => Set(value, nameof(ShowDescription));
        }

        public IAssetImageSet AssetImageSet
        {
            get => Get<IAssetImageSet>(nameof(AssetImageSet));
            set => Set(value, nameof(AssetImageSet));
        }

        public AssetTypeId AssetType
        {
            get => Get<AssetTypeId>(nameof(AssetType));
            set => Set(value, nameof(AssetType));
        }

        /// <summary>
        /// True when the asset carries a non-empty ServIS installation id.
        /// </summary>
        public bool IsServISManaged
        {
            get => Get<bool>(nameof(IsServISManaged));
            set => Set(value, nameof(IsServISManaged));
        }

        public IEnumerable<IMenuItemModel> AssetGroupList
        {
            get => Get<IEnumerable<IMenuItemModel>>(nameof(AssetGroupList));
            set => Set(value, nameof(AssetGroupList));
        }

        public IMenuItemModel SelectedAssetGroup
        {
            get => Get<IMenuItemModel>(nameof(SelectedAssetGroup));
            set => Set(value, nameof(SelectedAssetGroup));
        }

        /// <summary>
        /// True when the entered serial number matches the sensor identifier, ignoring case.
        /// </summary>
        public bool SerialNumberWarning
        {
            get => Get<bool>(nameof(SerialNumberWarning));
            set => Set(value, nameof(SerialNumberWarning));
        }

        /// <summary>
        /// The order matters: the scenario and _sensorCommissioning must be set before the
        /// Initialize calls, because they read GetScenario and the sensor flags. InitializeEntries,
        /// InitializeAssetPicture and InitializeAssetGroups are async void and not awaited.
        /// InitializeEntries sets ShowPlant before its first await, so the flag is already valid
        /// when InitializePlantListAsync checks it.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // navigationData must be a CommissioningParameters; otherwise _parameters is null and
            // the next line throws.
            _parameters = navigationData as CommissioningParameters;
            _sensorCommissioning = DependencyManager.ResolveKeyedOrDefault<ISensorCommissioning>(_parameters.SensorTypeKey);
            SetCurrentScenario(_parameters.Scenario);

            InitializeEntries();
            InitializeAssetPicture();
            InitializeAssetGroups();
            await InitializePlantListAsync();
        }

        /// <summary>
        /// A non-null _barcodeScanParameters means a scan was launched from this page, and
        /// HandleQRCode reads the QRCode from the same object that was passed to the scan page.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            if (_barcodeScanParameters != null)
                HandleQRCode();
        }

        /// <summary>
        /// The back behavior differs per scenario: AddAsset asks for confirmation, the others go
        /// back directly.
        /// </summary>
        public override void OnBackRequested()
        {
            GetScenario().OnBackRequested();
        }

        /// <summary>
        /// Text fields are taken only when the asset is an AssetSensorResponse; for any other asset
        /// they stay null.
        /// </summary>
        private async void InitializeEntries()
        {
            AssetName = (_parameters.Asset as AssetSensorResponse)?.AssetName;
            AssetType = _parameters.SensorTypeKey.AssetType;
            SerialNumber = (_parameters.Asset as AssetSensorResponse)?.SerialNumber;
            ExternalReference = (_parameters.Asset as AssetSensorResponse)?.ExternalReference;
            Description = (_parameters.Asset as AssetSensorResponse)?.Description;
            IsServISManaged = !string.IsNullOrEmpty(AssetUtils.GetServisInstallationId(_parameters.Asset));

            PageTitle = GetScenario().GetTitle();
            ShowAssetName = GetScenario().GetShowAssetName();
            ShowPlant = GetScenario().GetShowPlant();
            // The add-plant button needs both the scenario showing plants and the sensor type
            // allowing plant creation.
            ShowAddPlant = ShowPlant && _sensorCommissioning.IsAddPlantEnabled;
            ShowExternalReference = GetScenario().GetShowExternalReference();
            ShowDescription = GetScenario().GetShowDescription();

            // The QR scan button needs three conditions in turn: the serial number entry is shown,
            // the asset has no ServIS installation id, and the app configuration enables it. The
            // repository is queried only when the first two pass.
            ShowSerialNumber = _sensorCommissioning.IsAssetSerialNumberEnabled;
            bool showSerialNumberQR = ShowSerialNumber;

            if (showSerialNumberQR)
            {
                showSerialNumberQR = AssetUtils.GetServisInstallationId(_parameters.Asset) == null;
            }

            if (showSerialNumberQR)
            {
                showSerialNumberQR = await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.EnableQRCodeSerialNumber);
            }

            ShowSerialNumberQR = showSerialNumberQR;
        }

        /// <summary>
        /// Selection precedence: a newly created plant id wins, then the plant from the parameters.
        /// If the id has no match in the list, SelectedPlant becomes null; if neither id is
        /// present, the current selection is kept.
        /// </summary>
        private async Task InitializePlantListAsync(string newCreatedPlantId = null)
        {
            if (ShowPlant)
            {
                await Popup.ShowProgressAsync();

                PlantList = await _getPlantMenuItemsUseCase.ExecuteAsync();

                if (newCreatedPlantId != null)
                    SelectedPlant = PlantList.FirstOrDefault(p => p.UniqueId == newCreatedPlantId);
                else if (_parameters.Plant?.UniqueID != null)
                    SelectedPlant = PlantList.FirstOrDefault(p => p.UniqueId == _parameters.Plant.UniqueID);

                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// The list starts with a section header item (id -1) and is followed by every group sorted
        /// by name. The asset's current group is preselected when it has one.
        /// </summary>
        private async void InitializeAssetGroups()
        {
            ShowAssetGroup = GetScenario().GetShowAssetGroup();
            if (ShowAssetGroup)
            {
                var list = (await _assetGroupRepo.GetAllAsync()).OrderBy(p => p.AssetGroupName);
                List<IMenuItemModel> assetGroups = new List<IMenuItemModel>() { new MenuItemModel(Localization.GetString("Button_AssetGroup"), -1, MenuItemType.Section) };
                assetGroups.AddRange(list.Select(p => new MenuItemModel(p.AssetGroupName, p.AssetGroupID, MenuItemType.Value)));

                AssetGroupList = assetGroups;

                if (_parameters.Asset?.AssetGroupID.HasValue == true)
                {
                    SelectedAssetGroup = AssetGroupList?.FirstOrDefault(p => p.Id == _parameters.Asset.AssetGroupID);
                }
            }
        }

        /// <summary>
        /// Only runs when no image set exists yet. It falls back from the asset itself, to the
        /// image set in the parameters, to a new empty set. The stored image is loaded only when
        /// there is no source yet and the asset is an AssetSensorResponse with a UniqueID.
        /// </summary>
        private async void InitializeAssetPicture()
        {
            AddPictureEnabled = GetScenario().GetAddPictureEnabled();

            if (AssetImageSet == null)
            {
                AssetImageSet = _parameters.Asset ?? _parameters.AssetImageSet ?? new AssetImageSet();
                if (AssetImageSet.AssetImageSource == null && (_parameters.Asset as AssetSensorResponse)?.UniqueID != null)
                {
                    AssetImageSet.AssetImageSource = await PictureUtils.GetAssetImageAsync(_parameters.Asset);
                }
            }
        }

        /// <summary>
        /// For example, a sensor identifier "ABC123" and a serial number "abc123" set the warning
        /// to true; "ABC124" clears it.
        /// </summary>
        private void UpdateSerialNumberWarning()
        {
            SerialNumberWarning = _parameters.SensorIdentifier.Equals(SerialNumber, StringComparison.OrdinalIgnoreCase);
        }

        private async Task CmdDoneAsync()
        {
            await DoneAsync();
        }

        /// <summary>
        /// A null id means no plant was created, so the list is not reloaded; otherwise the
        /// reloaded list selects the new plant.
        /// </summary>
        private async Task CmdAddPlantAsync()
        {
            string newCreatedPlantId = await _goToAddPlantUseCase.ExecuteAsync();
            if (newCreatedPlantId != null)
                await InitializePlantListAsync(newCreatedPlantId);
        }

        private void CmdSelectPlant(IMenuItemModel selectedPlant)
        {
            SelectedPlant = selectedPlant;
        }

        /// <summary>
        /// UnsavedPicturesResult starts as the parameters' AddPictureRequests, and SavePictures
        /// follows the scenario, which saves immediately only when editing.
        /// </summary>
        private async Task CmdAddAssetPictureAsync()
        {
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetTypeId = _parameters.SensorTypeKey.AssetType,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Asset,
                    SavePictures = GetScenario().GetSavePictures(),
                    UnsavedPicturesResult = _parameters.AddPictureRequests
                };
            }

            await Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        /// <summary>
        /// Does nothing while a scan is pending. The progress popup is hidden whether or not camera
        /// permission was granted.
        /// </summary>
        private async Task CmdReadAssetSerialNoQrCodeAsync()
        {
            if (_barcodeScanParameters == null)
            {
                await Popup.ShowProgressAsync();

                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    _barcodeScanParameters = new BarcodeScanParameters
                    {
                        Title = Localization.GetString("Title_SerialNumber"),
                        HintText = Localization.GetString("Text_SerialNumberBarcode")
                    };

                    await Navigation.GoPageAsync<IBarcodeScanPage>(_barcodeScanParameters);
                }

                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// Checks CanDone again because the command may run without its guard being re-evaluated.
        /// The entered values are copied into _parameters before the scenario reads them.
        /// </summary>
        private async Task DoneAsync()
        {
            if (CanDone())
            {
                _parameters.AssetName = AssetName;
                _parameters.SerialNumber = SerialNumber;
                _parameters.ExternalReference = ExternalReference;
                _parameters.Description = Description;
                _parameters.AssetImageSet = AssetImageSet;
                _parameters.AssetGroupID = SelectedAssetGroup?.Id;

                if (SelectedPlant != null)
                {
                    // A resolved plant without a UniqueID is first created through
                    // AddSiteAsPlantAsync. EndFlow then runs only from OnAddPlantSuccess, hence
                    // the return.
                    _parameters.Plant = _getPlantMenuItemsUseCase.GetPlantResponse(SelectedPlant.UniqueId);
                    if (_parameters.Plant.UniqueID == null)
                    {
                        await AddSiteAsPlantAsync();
                        return;
                    }
                }

                EndFlow();
            }
        }

        /// <summary>
        /// Only visible entries are required. For example, in the gateway scenario the asset name
        /// and group are hidden, so only the plant, plus the serial number when the sensor shows
        /// it, must be filled.
        /// </summary>
        private bool CanDone()
        {
            bool canDone = true;
            if (ShowAssetName)
                canDone &= !string.IsNullOrEmpty(AssetName);
            if (ShowAssetGroup)
                canDone &= SelectedAssetGroup != null;
            if (ShowPlant)
                canDone &= SelectedPlant != null;
            if (ShowSerialNumber)
                canDone &= !string.IsNullOrEmpty(SerialNumber);

            return canDone;
        }

        /// <summary>
        /// Gives the plant a new GUID and the session's organization id, or 0 without a session.
        /// The progress popup shown here is hidden in the callbacks.
        /// </summary>
        private async Task AddSiteAsPlantAsync()
        {
            await Popup.ShowProgressAsync();

            _parameters.Plant.UniqueID = Guid.NewGuid().ToString();
            _parameters.Plant.OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? 0;

            await _addPlantUseCase.ExecuteAsync(_parameters.Plant, this);
        }

        /// <summary>
        /// Reached only through AddSiteAsPlantAsync, so completing here replaces the EndFlow
        /// skipped in DoneAsync.
        /// </summary>
        async void AddPlantUseCase.ICallback.OnAddPlantSuccess(PlantResponse plant)
        {
            await Popup.HideProgressAsync();

            EndFlow();
        }

        /// <summary>
        /// The page stays open after the error message, so the user can press Done again.
        /// </summary>
        async void AddPlantUseCase.ICallback.OnAddPlantError(string apiError)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_Common"));
        }

        private void EndFlow()
        {
            GetScenario().Complete();
        }

        /// <summary>
        /// A serial number longer than MaxLength is rejected with the limit filled into the
        /// message: a 21-character value shows the error, and a 20-character one is accepted. An
        /// empty extraction shows the incorrect-code message.
        /// </summary>
        private async void HandleQRCode()
        {
            if (_barcodeScanParameters?.QRCode != null)
            {
                const int MaxLength = 20;

                var serialNo = AssetUtils.GetAssetSerialNoFromQr(_barcodeScanParameters.QRCode);

                if (string.IsNullOrEmpty(serialNo))
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Text_IncorrectAssetQrCode"), true);
                }
                else if (serialNo.Length > MaxLength)
                {
                    string errorMsg = string.Format(Localization.GetString("Error_SerialNumberMaxLength"), MaxLength);
                    await Popup.ShowMessageAsync(null, errorMsg);
                }
                else
                {
                    SerialNumber = serialNo;
                }
            }

            // Cleared in every case, so the next OnStart does not handle the same code again and a
            // new scan can be started.
            _barcodeScanParameters = null;
        }

        /// <summary>
        /// Shows every entry and leaves picture saving to the later add step. Complete chooses the
        /// next page by sensor type: the mounting page first, then the nameplate page, and
        /// otherwise adds the asset at once.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SetAssetInfoViewModel>, ISetAssetInfoScenario
        {
            private readonly AddAssetUseCase _addAssetUseCase;
            private readonly GetSensorInfoUseCase _getSensorInfoUseCase;

            public CommissioningScenario Key => CommissioningScenario.AddAsset;

            public AddAssetScenario(AddAssetUseCase addAssetUseCase, GetSensorInfoUseCase getSensorInfoUseCase)
            {
                _addAssetUseCase = addAssetUseCase;
                _getSensorInfoUseCase = getSensorInfoUseCase;
            }

            void ISetAssetInfoScenario.OnBackRequested() => ShowAbortConfirmationPopup();

            string ISetAssetInfoScenario.GetTitle() => VM.Localization.GetString("Title_Add_Asset");

            bool ISetAssetInfoScenario.GetShowAssetName() => true;

            bool ISetAssetInfoScenario.GetShowPlant() => true;

            bool ISetAssetInfoScenario.GetShowAssetGroup() => true;

            bool ISetAssetInfoScenario.GetShowExternalReference() => true;

            bool ISetAssetInfoScenario.GetShowDescription() => true;

            bool ISetAssetInfoScenario.GetSavePictures() => false;

            bool ISetAssetInfoScenario.GetAddPictureEnabled() => true;

            async void ISetAssetInfoScenario.Complete()
            {
                // Before either page, the nameplate from the backend is fetched into _parameters
                // so that page can show it.
                if (SetAssetMountingViewModel.IsSupported(VM._parameters.SensorTypeKey))
                {
                    await GetServIsNameplateAsync();
                    GoSetAssetMountingPage();
                }
                else if (SetNameplateViewModel.IsSupported(VM._parameters.SensorTypeKey))
                {
                    await GetServIsNameplateAsync();
                    GoSetNameplatePage();
                }
                else
                {
                    AddAssetWithoutSetNameplate();
                }
            }

            /// <summary>
            /// Builds the request from the parameters, the session and the asset type name. The
            /// unsaved pictures are passed only when the picture page was opened; otherwise they
            /// are null.
            /// </summary>
            private async void AddAssetWithoutSetNameplate()
            {
                var newAsset = AssetUtils.BuildNewAsset(VM._parameters, VM.SessionStore, await VM._packageDropRepo.GetAssetTypeNameAsync(VM._parameters.SensorTypeKey.AssetType), VM._parameters.Nameplate, VM._parameters.Asset);

                await _addAssetUseCase.ExecuteAsync(new AddAssetUseCase.Parameter
                {
                    AddAssetRequest = newAsset,
                    UnmonitoredAsset = VM._parameters.Asset,
                    PictureRequests = VM._pictureParameters?.UnsavedPicturesResult,
                    FeatureRequests = VM._parameters.SensorFeatureRequests,
                    ResetSensor = VM._parameters.ResetSensor,
                    NameplateForSensor = VM._parameters.Nameplate,
                    SensorResponse = VM._parameters.SensorResponse
                });
            }

            /// <summary>
            /// Uses the serial number that DoneAsync has just copied into _parameters. An existing
            /// nameplate is replaced only when the backend returns one.
            /// </summary>
            private async Task GetServIsNameplateAsync()
            {
                await VM.Popup.ShowProgressAsync();

                var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
                {
                    SensorId = VM._parameters.SensorIdentifier,
                    SensorType = VM._parameters.SensorTypeKey.SensorType,
                    AssetSerialNumber = VM._parameters.SerialNumber
                });
                var backendNameplate = GetBackendNameplate(result?.Sensor);
                if (backendNameplate != null)
                    VM._parameters.Nameplate = backendNameplate;

                await VM.Popup.HideProgressAsync();
            }

            /// <summary>
            /// Only a DialogResult.Cancel answer navigates back; any other result keeps the page
            /// open.
            /// </summary>
            private async void ShowAbortConfirmationPopup()
            {
                await VM.Popup.ShowMessageAsync(null, VM.Localization.GetString("Dialog_Add_Asset_Abort"),
                       VM.Localization.GetString("Button_No"), VM.Localization.GetString("Button_Yes"),
                       async (DialogResult dialogResult) =>
                       {
                           if (dialogResult == DialogResult.Cancel)
                           {
                               await VM.Navigation.GoBackAsync();
                           }
                       });
            }

            private void GoSetAssetMountingPage()
            {
                VM.Navigation.GoPageAsync<ISetAssetMountingPage>(VM._parameters);
            }

            private void GoSetNameplatePage()
            {
                VM.Navigation.GoPageAsync<ISetNameplatePage>(VM._parameters);
            }

            /// <summary>
            /// Returns null when the sensor has no asset properties. It also returns null when
            /// configuration profiles exist and the first one's asset type differs from the
            /// sensor's: for example, profile type 5 against sensor AssetTypeID 7 gives null.
            /// Otherwise it builds the nameplate from the properties.
            /// </summary>
            private NameplateData GetBackendNameplate(SensorResponse sensor)
            {
                if (sensor?.AssetProperties?.Any() != true)
                    return null;

                if (VM._parameters.ConfigurationProfiles?.Any() == true && sensor.AssetTypeID != (int)VM._parameters.ConfigurationProfiles.FirstOrDefault().AssetTypeId)
                {
                    // do nothing, wrong asset type
                }
                else
                {
                    return new NameplateData(sensor.AssetProperties);
                }

                return null;
            }
        }

        /// <summary>
        /// Shows only the plant entry, plus the serial number when the sensor enables it.
        /// Completion commissions the gateway with the filled parameters, and on success it returns
        /// to the asset list page with true.
        /// </summary>
        private class CommissionGatewayScenario : ViewModelScenarioBase<SetAssetInfoViewModel>, ISetAssetInfoScenario, CommissionGatewayUseCase.ICallback
        {
            private readonly CommissionGatewayUseCase _commissionGatewayUseCase;

            public CommissioningScenario Key => CommissioningScenario.CommissionGateway;

            public CommissionGatewayScenario(CommissionGatewayUseCase commissionGatewayUseCase)
            {
                _commissionGatewayUseCase = commissionGatewayUseCase;
            }

            void ISetAssetInfoScenario.OnBackRequested() => VM.Navigation.GoBackAsync();

            string ISetAssetInfoScenario.GetTitle() => VM.Localization.GetString("MenuItem_CommissionGateway");

            bool ISetAssetInfoScenario.GetShowAssetName() => false;

            bool ISetAssetInfoScenario.GetShowPlant() => true;

            bool ISetAssetInfoScenario.GetShowAssetGroup() => false;

            bool ISetAssetInfoScenario.GetShowExternalReference() => false;

            bool ISetAssetInfoScenario.GetShowDescription() => false;

            bool ISetAssetInfoScenario.GetSavePictures() => false;

            bool ISetAssetInfoScenario.GetAddPictureEnabled() => false;

            async void ISetAssetInfoScenario.Complete()
            {
                await _commissionGatewayUseCase.ExecuteAsync(new CommissionGatewayUseCase.Parameter
                {
                    CommissioningParameters = VM._parameters
                }, this);
            }

            void CommissionGatewayUseCase.ICallback.OnCommissionGatewaySuccess()
            {
                VM.Navigation.ReturnPageAsync<IAssetListPage>(true);
            }

            void CommissionGatewayUseCase.ICallback.OnCommissionGatewayFail(string error)
            {
            }
        }

        /// <summary>
        /// Edits an existing asset. The plant entry appears only for assets with a non-zero
        /// SensorRange, the asset group is hidden, and pictures are saved as they are taken.
        /// </summary>
        private class EditAssetInfoScenario : ViewModelScenarioBase<SetAssetInfoViewModel>, ISetAssetInfoScenario, EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public CommissioningScenario Key => CommissioningScenario.EditAssetInfo;

            public EditAssetInfoScenario(EditAssetUseCase editAssetUseCase)
            {
                _editAssetUseCase = editAssetUseCase;
            }

            void ISetAssetInfoScenario.OnBackRequested()=> VM.Navigation.GoBackAsync();

            string ISetAssetInfoScenario.GetTitle() => VM.Localization.GetString("Title_Edit_Asset");

            bool ISetAssetInfoScenario.GetShowAssetName() => true;

            /// <summary>
            /// Requires _parameters.Asset to be non-null.
            /// </summary>
            bool ISetAssetInfoScenario.GetShowPlant() => (VM._parameters.Asset.SensorRange != 0);

            bool ISetAssetInfoScenario.GetShowAssetGroup() => false;

            bool ISetAssetInfoScenario.GetShowExternalReference() => true;

            bool ISetAssetInfoScenario.GetShowDescription() => true;

            bool ISetAssetInfoScenario.GetSavePictures() => true;

            bool ISetAssetInfoScenario.GetAddPictureEnabled() => true;

            void ISetAssetInfoScenario.Complete() => EditAsset();

            /// <summary>
            /// The request starts from the existing asset and then overrides the edited fields. The
            /// plant comes from the selected plant, falling back to the asset's current PlantID and
            /// PlantUniqueID. The progress popup is hidden in the callbacks.
            /// </summary>
            private async void EditAsset()
            {
                await VM.Popup.ShowProgressAsync();

                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new EditAssetRequest(VM._parameters.Asset)
                    {
                        AssetName = VM.AssetName,
                        SerialNumber = VM.SerialNumber,
                        ExternalReference = VM.ExternalReference,
                        Description = VM.Description,
                        PlantID = VM._parameters.Plant?.PlantID ?? VM._parameters.Asset.PlantID,
                        PlantUniqueID = VM._parameters.Plant?.UniqueID ?? VM._parameters.Asset.PlantUniqueID,
                    },
                    WriteCommissioningSettings = true
                }, this);
            }

            /// <summary>
            /// IsAssetUpdatedResult is set on the shared parameters before navigating back, so the
            /// previous page can read it.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                VM._parameters.IsAssetUpdatedResult = true;

                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowSuccessMessageAndAutoHideAsync(VM.Localization.GetString("Text_EditAssetSuccess"), () => VM.Navigation.GoBackAsync());
            }

            /// <summary>
            /// The error text from the use case is shown, and confirming it also navigates back.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error,
                    null, VM.Localization.GetString("Button_OK"),
                    (_) => VM.Navigation.GoBackAsync());
            }
        }
    }
}
