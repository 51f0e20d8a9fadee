/*
 * Writes a nameplate to an MSR sensor and can first create an asset for it. ExecuteJobAsync runs a
 * chain of steps: begin, authenticate, read firmware version, add the asset if requested, write
 * the nameplate, trigger a measurement and end. Each step runs only if the previous one succeeded.
 * If the nameplate write fails after an asset was created, that asset is deleted again. The
 * created asset's sensor identifier is passed to the callback from OnEnd after a fixed delay.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Asset;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using System;
using System.Linq;
using System.Threading.Tasks;
using SdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class WriteNameplateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        #region Constants

        /// <summary>
        /// Number of seconds OnEnd waits before reporting to the callback.
        /// </summary>
        private const int DisconnectionDelayInSecs = 5;

        #endregion Constants

        #region Fields

        private readonly NameplateMapperMsr _nameplateMapper;
        private readonly AssetMapperMsr _assetMapper;

        /// <summary>
        /// Set from the created asset, and null when the run continues without one.
        /// </summary>
        private string _generatedSensorId;

        #endregion Fields

        #region Constructors

        public WriteNameplateMsrJob(ILocalization localization,
                                IPopupManager popup,
                                IConnectivityManager connectivity,
                                NameplateMapperMsr nameplateMapper,
                                AssetMapperMsr assetMapper)
                                : base(localization, popup, connectivity)
        {
            _nameplateMapper = nameplateMapper;
            _assetMapper = assetMapper;
        }

        #endregion Constructors

        #region Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            parameter.AutoConnectionClose = true;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    string firmwareVersion = await ReadFirmwareVersionAsync();

                    if (!string.IsNullOrWhiteSpace(firmwareVersion))
                    {
                        var asset = await AddAssetIfRequestedAsync();

                        // The job continues when no asset was requested, or when one was requested
                        // and then created. A failed creation stops the job here.
                        if (Parameter.AddAssetRequest == null || asset != null)
                        {
                            _generatedSensorId = asset?.SensorIdentifier;

                            if (await WriteNameplateToSensorAsync(firmwareVersion, parameter, asset))
                            {
                                if (await TriggerMeasurementAsync())
                                    await EndAsync();
                            }
                            else if (asset != null)
                            {
                                // Removes the asset created above so that a failed write does not
                                // leave it behind.
                                await DeleteAssetAsync(asset.AssetID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because this method is async void, its caller does not wait. OnEnd returns at the delay,
        /// and the callback fires about five seconds later.
        /// </summary>
        protected override async void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            await Task.Delay(TimeSpan.FromSeconds(DisconnectionDelayInSecs));
            Callback?.OnJobEnd(isSuccessful, message, _generatedSensorId);
        }

        public bool IsAddAssetRequestSupported() => true;

        /// <summary>
        /// Preconditions: AddAssetRequest, its AssetGroupID and every profile's
        /// ConfigurationProfileId must have values, or Value throws. The firmware version is taken
        /// from Parameter.SensorInfo, not from the version read from the sensor. With profile ids
        /// [7, 9], version 3.0.0 or later sends the whole array, and older versions send only 7. An
        /// empty list sends an empty array or 0.
        /// </summary>
        private MSRAssetRequest BuildMsrAssetRequest()
        {
            int[] profileIds = Parameter.AddAssetRequest.ConfigurationProfiles.Select(p => p.ConfigurationProfileId.Value).ToArray();
            var sensorFirmwareVersion = Parameter.SensorInfo.FirmwareVersion;
            return new MSRAssetRequest
            {
                AssetGroupID = Parameter.AddAssetRequest.AssetGroupID.Value,
                AssetName = Parameter.AddAssetRequest.AssetName,
                AssetTypeId = (int)Parameter.AddAssetRequest.AssetType,
                ConfigurationProfileID = sensorFirmwareVersion.ToVersion() >= "3.0.0".ToVersion() ? profileIds : (object)profileIds.FirstOrDefault(),
                OrganizationId = Parameter.AddAssetRequest.OrganizationID,
                PlantId = Parameter.AddAssetRequest.PlantID,
                SerialNumber = Parameter.AddAssetRequest.SerialNumber,
            };
        }

        private async Task<bool> WriteNameplateToSensorAsync(string firmwareVersion, Parameter parameter, DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses.MSRAssetResponse asset)
        {
            // Each value prefers the newly created asset and falls back to parameter.Asset, using
            // only the first configuration profile. For example, when no asset was created, the
            // ID, type and profile all come from parameter.Asset.
            int? assetID = asset?.AssetID ?? parameter?.Asset?.AssetID;
            // If neither source has an asset type, assetType.Value below throws
            // InvalidOperationException.
            var assetType = asset?.AssetType?.AssetTypeID != null ? (DRAVEVIO.SmartSensor.Common.DataModels.Enums.AssetTypeId)asset?.AssetType?.AssetTypeID : parameter?.Asset?.AssetType;
            int? assetProfileID = asset?.ConfigurationProfiles?.FirstOrDefault()?.ConfigurationProfileID ?? parameter.Asset?.ConfigurationProfiles?.FirstOrDefault()?.ConfigurationProfileId;
            string assetProfileCode = asset?.ConfigurationProfiles?.FirstOrDefault()?.ConfigurationProfileCode ?? parameter.Asset?.ConfigurationProfiles?.FirstOrDefault()?.ConfigurationProfileCode;
            var nameplate = _nameplateMapper.Map(parameter.Nameplate, firmwareVersion, assetID, assetProfileID, assetProfileCode, assetType.Value);
            var request = new MSRWriteNameplateRequest
            {
                MSRNameplateRequest = nameplate,
                FirmwareVersion = firmwareVersion
            };
            var result = await WriteNameplateAsync(request);
            return result;
        }

        /// <summary>
        /// Returns null both when no asset was requested and when AddAssetAsync failed, and the
        /// caller tells these apart by checking AddAssetRequest. OnAssetCreated fires only for a
        /// created asset, mapped for the callback.
        /// </summary>
        private async Task<MSRAssetResponse> AddAssetIfRequestedAsync()
        {
            MSRAssetResponse asset = null;

            if (Parameter.AddAssetRequest != null)
            {
                var addAssetRequest = BuildMsrAssetRequest();
                asset = await AddAssetAsync(addAssetRequest);
                if (asset != null)
                    Callback?.OnAssetCreated(_assetMapper.Map(asset));
            }
            return asset;
        }

        #endregion Methods
    }
}
