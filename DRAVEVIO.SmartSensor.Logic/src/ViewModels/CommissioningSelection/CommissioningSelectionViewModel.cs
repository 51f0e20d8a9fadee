/*
 * Drives a commissioning popup as a chain of steps held in a linked list: the user picks an asset
 * type, then configuration profiles, and the chosen profiles go to a use case that reports channel
 * details back through the ICallback members. CmdNext asks the current step for its result, and
 * ProcessForwardResultAsync uses the result's runtime type to either append a step or close the
 * popup. Only after that does CmdNext move the cursor to the next node, if one now exists. CmdBack
 * moves the cursor back and drops the last node. The outcome leaves through OnPopupClosed with
 * Success or Cancel, the selected profiles and any captured feature request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
    public class CommissioningSelectionViewModel : ViewModelBase, GetProfileConnectionInfoUsecase.ICallback
    {
        #region Fields
        private readonly ISensorInformation _sensorInformation;
        private readonly GetProfileConnectionInfoUsecase _getProfileConnectionInfoUsecase;

        /// <summary>
        /// Set when a profile step returns its list, so a retry after a failed lookup and the final
        /// Success close both use the same selection.
        /// </summary>
        private List<ConfigurationProfile> _selectedConfigurationProfiles;
        /// <summary>
        /// Assigned only when the channel details have a response; otherwise it stays null and is
        /// passed as null on the final Success close.
        /// </summary>
        private SensorFeatureRequest _channelConfigurationFeatureRequest;

        /// <summary>
        /// Always assigned through CurrentNode so that CurrentStep and the completion value follow
        /// the cursor.
        /// </summary>
        private LinkedListNode<ICommissioningStep> _currentNode;
        #endregion
        
        #region Constructor
        
        public CommissioningSelectionViewModel(ISensorInformation sensorInformation, 
                                               IEnumerable<ConfigurationProfile> configurationProfiles,
                                               SelectAssetTypeEventHandler closedCallback)
        {
            _sensorInformation = sensorInformation;
            _getProfileConnectionInfoUsecase = DependencyManager.Resolve<GetProfileConnectionInfoUsecase>();

            // An asset type is not unique when two or more profiles share its id. For example,
            // profiles with asset ids A, A, B give items A (not unique) and B (unique), so
            // assetTypesAvailable is true.
            var assetTypes = GetAvailableAssetTypes(configurationProfiles);
            bool assetTypesAvailable = assetTypes.Any(at => !at.IsUnique);

            Localization = DependencyManager.Resolve<ILocalization>();
            Popup = DependencyManager.Resolve<IPopupManager>();

            SensorType = sensorInformation.SensorTypeKey.SensorType;

            // Both flags follow assetTypesAvailable, so when every asset type maps to exactly one
            // profile the progress bar and the close button stay hidden.
            IsProgressVisible = assetTypesAvailable;
            IsCloseButtonVisible = assetTypesAvailable;

            ConfigurationProfiles = configurationProfiles;
            OnPopupClosed = closedCallback;

            // The list starts with only the asset type step; later steps are appended as forward
            // results arrive.
            CommissioningSteps = new LinkedList<ICommissioningStep>();
            var assetTypeSelection = new AssetTypeSelectionStep(assetTypes, closedCallback);
            CommissioningSteps.AddLast(assetTypeSelection);
            CurrentNode = CommissioningSteps.First;

            CreateCommand(CmdBack);
            CreateCommand(CmdNext);
            CreateCommand(CmdClose);
        }

        #endregion
        
        #region Commands

        private void CmdBack()
        {
            if (CurrentNode != null)
            {
                // The current step handles back first. On the first node nothing else changes;
                // otherwise the cursor moves back and the tail node is removed, which is the node
                // just left when the cursor was on the last step.
                CurrentNode.Value.BackExecute();
                if (CurrentNode.Previous != null)
                {
                    CurrentNode = CurrentNode.Previous;
                    CommissioningSteps.RemoveLast();
                }
            }
        }

        private async void CmdNext()
        {
            if (CurrentNode != null)
            {
                // The result is processed before the cursor moves because processing may append
                // the next step. For example, picking a non-unique asset type appends a
                // ConfigurationProfileSelectionStep, so Next becomes non-null and the cursor moves
                // onto it. Picking a unique one closes the popup and appends nothing, so the
                // cursor stays.
                var forwardResult = CurrentNode.Value.ForwardExecute();
                await ProcessForwardResultAsync(forwardResult);

                if (CurrentNode.Next != null)
                {
                    CurrentNode = CurrentNode.Next;
                }
            }
        }

        private void CmdClose()
        {
            // Cancelling passes null for both the profiles and the feature request.
            OnPopupClosed?.Invoke(DialogResult.Cancel, null, null);
        }

        #endregion
        
        #region Properties

        public ICommissioningStep CurrentStep
        {
            get => Get<ICommissioningStep>();
            private set
            {
                // Also raises a change for CompletionPercentage, because that value is read from
                // the current step.
                Set(value);
                OnPropertyChanged(nameof(CompletionPercentage));
            }
        }

        public bool IsProgressVisible
        {
            get => Get<bool>();
            private set => Set(value);
        }

        public bool IsCloseButtonVisible
        {
            get => Get<bool>();
            private set => Set(value);
        }

        /// <summary>
        /// Read from the current step; for example, it is 0.7 while the profile selection step is
        /// current.
        /// </summary>
        public double CompletionPercentage => CurrentStep.FlowCompletionPercentage;

        public SensorType SensorType { get; }

        public IEnumerable<ConfigurationProfile> ConfigurationProfiles { get; }

        public SelectAssetTypeEventHandler OnPopupClosed { get; private set; }
        /// <summary>
        /// The setter dereferences value, so only non-null nodes may be assigned. CmdBack and
        /// CmdNext assign only neighbours they have checked against null.
        /// </summary>
        private LinkedListNode<ICommissioningStep> CurrentNode
        {
            get => _currentNode;
            set
            {
                _currentNode = value;
                CurrentStep = value.Value;
            }
        }

        public LinkedList<ICommissioningStep> CommissioningSteps { get; }

        #endregion

        #region Private Methods
        
        private IEnumerable<AssetTypeListItem> GetAvailableAssetTypes(IEnumerable<ConfigurationProfile> configurationProfiles)
        {
            // Groups profiles by asset type and takes the name and id from the first profile in
            // each group; IsUnique marks groups of exactly one profile. Returns null for null
            // input. The query is deferred, so it runs again each time it is enumerated.
            return configurationProfiles?.GroupBy(p => p.AssetTypeId)
                                        .Select(group => (group.First(), group.Count()))
                                        .Select(tuple => new AssetTypeListItem
                                        {
                                            AssetName = tuple.Item1.AssetTypeDescription,
                                            AssetTypeId = tuple.Item1.AssetTypeId,
                                            IsUnique = tuple.Item2 == 1
                                        });
        }

        private IEnumerable<ConfigurationProfileListItem> GetStandardConfigurationProfiles(IEnumerable<ConfigurationProfile> configurationProfiles, AssetTypeId assetTypeId)
        {
            // Standard profiles of an asset type are those that disallow multiple selection, and
            // the generic method below takes the rest of the same type, so each profile of that
            // type lands in exactly one list.
            return configurationProfiles.Where(p => !p.AllowMultipleSelection && p.AssetTypeId == assetTypeId)
                                        .Select(p => new ConfigurationProfileListItem
                                        {
                                            DisplayName = p.ConfigurationProfileName,
                                            Description = p.ConfigurationProfileDescription,
                                            Value = p
                                        });
        }

        private IEnumerable<ConfigurationProfileListItem> GetGenericConfigurationProfiles(IEnumerable<ConfigurationProfile> configurationProfiles, AssetTypeId assetTypeId)
        {
            return configurationProfiles.Where(p => p.AllowMultipleSelection && p.AssetTypeId == assetTypeId)
                                        .Select(p => new ConfigurationProfileListItem
                                        {
                                            DisplayName = p.ConfigurationProfileName,
                                            Description = p.ConfigurationProfileDescription,
                                            Value = p
                                        });
        }

        private async Task ProcessForwardResultAsync(object forwardResult)
        {
            // Dispatches on the runtime type of the step's result: an asset type item, a profile
            // list, or any other result, including null. Any other result ends the flow with
            // Success and the selection collected so far.
            if (forwardResult is AssetTypeListItem selectedAssetType)
            {
                ProcessAssetTypeSelection(selectedAssetType);
                return;
            }

            if (forwardResult is List<ConfigurationProfile> selectedConfigProfiles)
            {
                _selectedConfigurationProfiles = selectedConfigProfiles;
                await ProcessProfilesSelectionAsync();
                return;
            }

            OnPopupClosed?.Invoke(DialogResult.Success, _selectedConfigurationProfiles, _channelConfigurationFeatureRequest);
        }

        private void ProcessAssetTypeSelection(AssetTypeListItem selectedAssetType)
        {
            // A unique asset type closes the popup at once with its single profile and no feature
            // request, skipping profile selection.
            if (selectedAssetType != null && selectedAssetType.IsUnique)
            {
                var uniqueProfile = ConfigurationProfiles?.FirstOrDefault(p => p.AssetTypeId == selectedAssetType.AssetTypeId);
                OnPopupClosed?.Invoke(DialogResult.Success, new List<ConfigurationProfile> {uniqueProfile}, null);
            }
            else
            {
                // The profile step gets the standard and generic lists of the chosen asset type,
                // plus the type's name for its subtitle.
                CommissioningSteps.AddLast(new ConfigurationProfileSelectionStep(GetStandardConfigurationProfiles(ConfigurationProfiles, selectedAssetType.AssetTypeId),
                                                                                 GetGenericConfigurationProfiles(ConfigurationProfiles, selectedAssetType.AssetTypeId),
                                                                                 selectedAssetType.AssetName));
            }
        }

        private async Task ProcessProfilesSelectionAsync()
        {
            // Progress is shown around the use case call, and the use case reports back through
            // the ICallback members of this instance. A retry from the failure callback calls this
            // method again with the stored selection.
            await Popup.ShowProgressAsync();
            await _getProfileConnectionInfoUsecase.ExecuteAsync(new GetProfileConnectionInfoUsecase.Parameter()
            {
                ProfileIds = _selectedConfigurationProfiles.Select(p => p.ConfigurationProfileId).Cast<int>().ToList(),
                WithoutAsset = _sensorInformation,
                ShowPopups = false,
                AutoConnectionClose = true
            }, this);
            await Popup.HideProgressAsync();
        }

        #endregion

        #region GetProfileConnectionInfo

        void GetProfileConnectionInfoUsecase.ICallback.OnGetProfileConnectionInfoSuccess(Result result)
        {
            // With channel details, stores the feature request for the final close and appends a
            // step listing each mapping's sensor name, position and channel id. Without them, it
            // appends an error step instead.
            if (result.ChannelDetails.HasResponse)
            {
                _channelConfigurationFeatureRequest = result.FeatureRequest;
                var channelDetailCollection = result.ChannelDetails.ChannelMappings.Select(cm => new MsrChannelDetailEntry
                {
                    Type = cm.SensorName,
                    Position = cm.SensorPosition,
                    Channel = cm.ChannelId
                });
                CommissioningSteps.AddLast(new ChannelDetailsStep(channelDetailCollection));
            }
            else
            {
                CommissioningSteps.AddLast(new ChannelsUnavailableErrorStep());
            }
        }

        public async void OnGetProfileConnectionInfoFail(string message)
        {
            // Retrying repeats the lookup with the same stored profiles; any other dialog result
            // closes the popup with Cancel.
            await Popup.ShowRetryDialogAsync("Dialog_Title_Retry_Retrieving_Commissioning_Details", "Dialog_Description_Retry_RestApiOverWiFi", async dialogResult =>
            {
                if (dialogResult == DialogResult.Success)
                {
                    await ProcessProfilesSelectionAsync();
                }
                else
                {
                    OnPopupClosed?.Invoke(DialogResult.Cancel, null, null);
                }
            });
        }

        #endregion
    }
}
