/*
 * Lets the user pick three mounting values from full enum lists, starting from what the asset has
 * stored, and hands completion to a scenario. OnCreate reads the CommissioningParameters and
 * selects the scenario named in them. It then reads the asset's properties, so the scenario is set
 * even when the asset has none. CmdDone defers to the current scenario. The edit scenario turns
 * the picks back into properties with MountingProperties and sends them through EditAssetUseCase,
 * whose callbacks close the page or report the error. AssetMountingUtils.GetMountingPropertyType
 * gives the property type for each enum, both when reading and when writing, so stored values and
 * saved values stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The asset's mounting: mounting type, terminal box position and sensor orientation, stored as
    /// asset properties named after their enums, with the member name as value.
    /// </summary>
    public class SetAssetMountingViewModel : CompositePageBaseViewModel<CommissioningScenario, ISetAssetMountingScenario>
    {
        /// <summary>
        /// Set from the navigation data in OnCreate. The edit scenario reads Asset from this same
        /// object and sets IsAssetUpdatedResult on it after a successful save.
        /// </summary>
        private CommissioningParameters _parameters;

        /// <summary>
        /// All registered ISetAssetMountingScenario instances go to the base; OnCreate later picks
        /// the current one by the Scenario in the parameters.
        /// </summary>
        public SetAssetMountingViewModel(IEnumerable<ISetAssetMountingScenario> scenarios) : base(scenarios, default)
        {
            CreateCommand(CmdDone);
        }

        /// <summary>
        /// Each list holds every member of its enum, sorted by underlying value as Enum.GetValues
        /// returns them.
        /// </summary>
        public List<AssetMountingType> AssetMountingTypeList { get; } = Enum.GetValues(typeof(AssetMountingType)).Cast<AssetMountingType>().ToList();
        public AssetMountingType SelectedAssetMountingType { get => Get<AssetMountingType>(); set => Set(value); }
        public List<TerminalBoxPosition> TerminalBoxPositionList { get; } = Enum.GetValues(typeof(TerminalBoxPosition)).Cast<TerminalBoxPosition>().ToList();
        public TerminalBoxPosition SelectedTerminalBoxPosition { get => Get<TerminalBoxPosition>(); set => Set(value); }
        public List<SensorMountingOrientation> SensorMountingOrientationList { get; } = Enum.GetValues(typeof(SensorMountingOrientation)).Cast<SensorMountingOrientation>().ToList();
        public SensorMountingOrientation SelectedSensorMountingOrientation { get => Get<SensorMountingOrientation>(); set => Set(value); }

        /// <summary>
        /// Whether the sensor type's commissioning asks for the asset's mounting.
        /// </summary>
        public static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            // ResolveKeyed can give null for a sensor type with no commissioning. Comparing with
            // true turns both null and false into false.
            return DependencyManager.ResolveKeyed<ISensorCommissioning>(sensorTypeKey)?.IsMountingSettingsEnabled == true;
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // The cast with "as" gives null for any other navigation data, and the next line then
            // throws, so this page must be opened with CommissioningParameters.
            _parameters = navigationData as CommissioningParameters;
            SetCurrentScenario(_parameters.Scenario);
            // A missing asset or property list becomes an empty list, so every pick then falls
            // back to its enum's default.
            var stored = new NameplateData(_parameters.Asset?.AssetProperties ?? new List<AssetPropertyResponse>());
            SelectedAssetMountingType = Stored<AssetMountingType>(stored);
            SelectedTerminalBoxPosition = Stored<TerminalBoxPosition>(stored);
            SelectedSensorMountingOrientation = Stored<SensorMountingOrientation>(stored);
        }

        /// <summary>
        /// Takes the first property whose type matches the enum's mounting type and parses its
        /// value by member name. A missing property, a null value or text that does not parse gives
        /// default(T). The match is case-sensitive. A numeric string such as "2" also parses, to
        /// the value 2, whether or not a member has that value.
        /// </summary>
        private static T Stored<T>(NameplateData stored) where T : struct =>
            Enum.TryParse(stored.FirstOrDefault(p => p.AssetPropertyType == AssetMountingUtils.GetMountingPropertyType<T>())?.AssetPropertyValue, out T value) ? value : default;

        /// <summary>
        /// Each pick is written as ToString(), which is the member name that Stored&lt;T&gt; parses
        /// when the page opens again; a value with no named member is written as its number.
        /// </summary>
        private List<AssetPropertyResponse> MountingProperties() => new List<AssetPropertyResponse>
        {
            NameplateMapperHelpers.CreateProperty(AssetMountingUtils.GetMountingPropertyType<AssetMountingType>(), SelectedAssetMountingType.ToString()),
            NameplateMapperHelpers.CreateProperty(AssetMountingUtils.GetMountingPropertyType<TerminalBoxPosition>(), SelectedTerminalBoxPosition.ToString()),
            NameplateMapperHelpers.CreateProperty(AssetMountingUtils.GetMountingPropertyType<SensorMountingOrientation>(), SelectedSensorMountingOrientation.ToString())
        };

        /// <summary>
        /// Does nothing when no scenario is current; otherwise the scenario decides what completion
        /// means.
        /// </summary>
        private void CmdDone() => GetScenario()?.Complete();

        /// <summary>
        /// Editing an asset's mounting from its dashboard: the values are saved on the cloud, then
        /// the dashboard is shown again.
        /// </summary>
        private class EditMountingInfoScenario : ViewModelScenarioBase<SetAssetMountingViewModel>, ISetAssetMountingScenario, EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public EditMountingInfoScenario(EditAssetUseCase editAssetUseCase) => _editAssetUseCase = editAssetUseCase;

            public CommissioningScenario Key => CommissioningScenario.EditMountingInfo;

            /// <summary>
            /// Shows progress before sending, and whichever callback runs hides it. The request
            /// carries the asset together with the three properties built from the current picks.
            /// </summary>
            public async void Complete()
            {
                await VM.Popup.ShowProgressAsync();
                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new EditAssetRequest(VM._parameters.Asset, VM.MountingProperties())
                }, this);
            }

            /// <summary>
            /// The flag is set before returning, so it is already true on the shared parameters
            /// when the dashboard page comes back.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowSuccessMessageAndAutoHideAsync(VM.Localization.GetString("Text_EditAssetSuccess"), async () =>
                {
                    VM._parameters.IsAssetUpdatedResult = true;
                    await VM.Navigation.ReturnPageAsync<IAssetDashboardPage>();
                });
            }

            /// <summary>
            /// Hides the progress and shows the error text under a localized title. The page stays
            /// open, so the user can change the picks and complete again.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error);
            }
        }
    }
}
