/*
 * Decides which configuration profiles and asset type a sensor should use, then changes the
 * sensor's asset type when needed. Supported profiles come from the firmware repository for the
 * sensor's firmware version and type. When the asset type is still unknown, several profiles lead
 * to a commissioning popup where the user picks, a single profile is taken automatically, and no
 * profiles end in failure; a known asset type skips selection. The change itself is delegated to
 * ChangeAssetTypeUseCase, whose callbacks this class implements. Each path ends in End or a direct
 * failure callback.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Autofac;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SelectConfigProfileUseCase : IUseCase<SelectConfigProfileUseCase.Parameter, SelectConfigProfileUseCase.ICallback>, ChangeAssetTypeUseCase.ICallback
    {
        public interface ICallback
        {
            void OnSelectConfigProfileSuccess(List<ConfigurationProfile> configurationProfiles, SensorFeatureRequest channelConfigurationFeature, bool rebootRequired);
            void OnSelectConfigProfileFail(string message, bool canceled);
        }

        /// <summary>
        /// Adds nothing of its own. It reuses the change-asset-type job's parameter, with its
        /// SensorInfo, WithoutAsset and AssetType.
        /// </summary>
        public class Parameter : Sensors.Contracts.Jobs.ChangeAssetType.Parameter
        { }

        private readonly IPopupManager _popup;
        private readonly ChangeAssetTypeUseCase _changeAssetTypeUseCase;

        private IEnumerable<ConfigurationProfile> _supportedConfigProfiles;
        private List<ConfigurationProfile> _selectedProfiles;
        private SensorFeatureRequest _featureRequest;
        private Parameter _parameters;
        private ICallback _callback;
        /// <summary>
        /// Set only on the popup path, where a progress indicator is shown while the asset type
        /// changes. End hides the indicator only when this is set.
        /// </summary>
        private bool _isProgressShown;

        public SelectConfigProfileUseCase(IPopupManager popup, ChangeAssetTypeUseCase changeAssetTypeUseCase)
        {
            _popup = popup;
            _changeAssetTypeUseCase = changeAssetTypeUseCase;
        }

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            var fwVersion = _parameters.SensorInfo.FirmwareVersion;
            _supportedConfigProfiles = await GetSupportedConfigProfilesAsync(fwVersion);

            if (_parameters.AssetType == AssetTypeId.Unknown)
            {
                // Count() > 1 is false for a null list, so null falls through to the Any() check
                // and then to failure.
                if (_supportedConfigProfiles?.Count() > 1)
                {
                    var sensorType = _parameters.SensorInfo.SensorTypeKey.SensorType;
                    await _popup.ShowCommissioningPopupAsync(
                        _parameters.WithoutAsset, _supportedConfigProfiles,
                        async (dialogResult, configProfiles, featureRequest) =>
                        {
                            if (dialogResult == DialogResult.Confirm)
                            {
                                _isProgressShown = true;
                                await _popup.ShowProgressAsync();
                                _selectedProfiles = configProfiles;
                                _featureRequest = featureRequest;
                                // The asset type is taken from the first profile the user
                                // selected.
                                _parameters.AssetType = configProfiles.FirstOrDefault().AssetTypeId;
                                await ChangeAssetTypeAsync();
                            }
                            else
                            {
                                // Passing canceled as true tells the caller that the user
                                // dismissed the popup, as opposed to an error occurring.
                                _callback?.OnSelectConfigProfileFail(null, true);
                            }
                        });
                }
                else if (_supportedConfigProfiles?.Any() == true)
                {
                    // With exactly one profile no popup is shown and that profile is selected
                    // automatically. No feature request is set on this path.
                    _selectedProfiles = _supportedConfigProfiles.ToList();
                    _parameters.AssetType = _selectedProfiles.FirstOrDefault().AssetTypeId;
                    await ChangeAssetTypeAsync();
                }
                else
                {
                    // There is no supported profile for this firmware, so this is a failure with
                    // no message and not marked canceled.
                    _callback?.OnSelectConfigProfileFail(null, false);
                }
            }
            else
            {
                // A known asset type skips selection. End later picks the supported profiles that
                // match it.
                await ChangeAssetTypeAsync();
            }
        }

        public void Stop()
        {
            _changeAssetTypeUseCase.Stop();
        }

        /// <summary>
        /// True when the firmware repository has at least one profile for this sensor type and
        /// firmware version. A null result counts as false.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            IEnumerable<ConfigurationProfile> profiles = await GetSupportedConfigProfilesAsync(firmwareVersion, sensorTypeKey.SensorType);

            return profiles?.Any() == true;
        }

        private async Task ChangeAssetTypeAsync()
        {
            // The change job runs only when the chosen asset type differs from the sensor's
            // current one and the sensor supports changing it. Otherwise the result is success
            // with no reboot.
            if (_parameters.SensorInfo.SensorTypeKey.AssetType != _parameters.AssetType &&
                _changeAssetTypeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey))
            {
                await _changeAssetTypeUseCase.ExecuteAsync(
                    new ChangeAssetTypeUseCase.Parameter { WithoutAsset = _parameters.SensorInfo, AssetType = _parameters.AssetType }, this);
            }
            else
            {
                End(true, false);
            }
        }

        void ChangeAssetTypeUseCase.ICallback.OnChangeAssetTypeSuccess()
        {
            // A completed asset-type change is reported as requiring a reboot.
            End(true, true);
        }

        void ChangeAssetTypeUseCase.ICallback.OnChangeAssetTypeFail(string message)
        {
            End(false, false, message);
        }

        private async Task<IEnumerable<ConfigurationProfile>> GetSupportedConfigProfilesAsync(string fwVersion, SensorType type = SensorType.None)
        {
            // SensorType.None means the type was not given, so the current sensor's own type is
            // used.
            var sensorType = type != SensorType.None ? type : _parameters.SensorInfo.SensorTypeKey.SensorType;
            return await FirmwareRepositoryUtils.GetSupportedConfigProfilesAsync(fwVersion, sensorType);
        }

        private async void End(bool isSuccessful, bool rebootRequired = false, string message = null)
        {
            if (_isProgressShown) await _popup.HideProgressAsync();
            if (isSuccessful)
            {
                // Without a selection, as on the known-asset-type path, the profiles are the
                // supported ones whose AssetTypeId matches. For example, supported profiles of
                // types A, B and A with AssetType A give the two A profiles.
                var profiles = _selectedProfiles ?? _supportedConfigProfiles.Where(p => p.AssetTypeId == _parameters.AssetType);
                _callback?.OnSelectConfigProfileSuccess(profiles.ToList(), _featureRequest, rebootRequired);
            }
            else
            {
                _callback?.OnSelectConfigProfileFail(message, false);
            }
        }
    }
}
