/*
 * Downloads the organization's assets and drops any whose sensor type is not a declared SensorType
 * value. It keeps locally newer measurement data, stores the result in place of the local assets,
 * then downloads the firmware files those assets reference. The firmware download is reported to
 * the sync callback as a separate job under a Firmware/Get change log built here, and that job is
 * started before the asset request. The job ends through the DownloadFirmwareUseCase callbacks, or
 * through the failure handler if the asset request fails. The two fields hold the job's name and
 * change log so every callback refers to the same job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetSyncTask : SyncTaskBase, DownloadFirmwareUseCase.ICallback
    {
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;

        private readonly AssetRepository _assetRepository;

        private readonly ISessionStore _sessionStore;

        private readonly ILocalization _localization;

        private string _getFwJobName;

        private ChangeLog _getFwChangeLog;

        public GetAssetSyncTask(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            ISessionStore sessionStore,
            DownloadFirmwareUseCase downloadFirmwareUseCase,
            AssetRepository assetRepository) : base(apiInvoker, connectivity)
        {
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _assetRepository = assetRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetAssets;

        protected override async Task ExecuteAsync()
        {
            var orgId = _sessionStore.AuthSession?.OrganizationID;
            if (!orgId.HasValue)
                return;

            var jobName = _localization.GetString("Sync_GetAssets");

            _getFwJobName = _localization.GetString("Sync_GetFirmware");
            // This change log is created here, not taken from the queue, and this one instance is
            // passed to every later start, success and fail call for the firmware job.
            _getFwChangeLog = new ChangeLog { Type = EntityType.Firmware, Method = ChangeMethod.Get };
            Callback.OnSyncJobStart(_getFwChangeLog, _getFwJobName);

            await InvokeApiAsync(
                jobName,
                AssetApi.GetAssets(orgId).OnSuccess(
                    async remoteAssets =>
                    {
                        // Enum.GetValues returns every declared SensorType member, so an asset
                        // whose sensor type has no named member is filtered out. For example, if
                        // the enum declares 0 to 3, an asset with type 7 is dropped.
                        var supportedSensorTypes = ((IEnumerable<SensorType>)Enum.GetValues(typeof(SensorType)));
                        remoteAssets = remoteAssets
                            .Where(a => supportedSensorTypes.Contains(a.SensorType)).ToList();
                        // Measurements are merged before the store is rewritten, because
                        // UpdateMeasurementsAsync reads the current local assets that
                        // PutAfterCleanAsync then replaces.
                        await UpdateMeasurementsAsync(remoteAssets, orgId);
                        await _assetRepository.PutAfterCleanAsync(remoteAssets);

                        // The firmware download starts only after the filtered assets are stored.
                        await DownloadFwFilesAsync(remoteAssets);
                    })
                    .OnFailure(error =>
                    {
                        Callback.OnSyncJobFail(_getFwChangeLog, _getFwJobName, error);
                    })
            );
        }

        private async Task DownloadFwFilesAsync(IEnumerable<AssetExtendedResponse> assets)
        {
            // Each remaining asset contributes its FirmwareUpdate, giving one list entry per
            // asset. Passing this as the callback routes the outcome to the two explicit interface
            // methods below.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                FirmwaresInformation = assets.Select(p => p.FirmwareUpdate).ToList(),
                RemoveUnneededFiles = true
            }, this);
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareSuccess()
        {
            Callback.OnSyncJobSuccess(_getFwChangeLog, _getFwJobName);
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareFail(ApiError error)
        {
            Callback.OnSyncJobFail(_getFwChangeLog, _getFwJobName, error);
        }

        /// <summary>
        /// Each remote asset is matched to a local asset by AssetID. When the local last
        /// measurement timestamp is later, the local measurements and both timestamps are copied
        /// onto the remote asset, so the store rewrite keeps them. Remote assets with no local
        /// match, or with an equal or later timestamp, keep the server's data. For example, remote
        /// 10:00 against local 10:05 keeps the local measurements.
        /// </summary>
        private async Task UpdateMeasurementsAsync(List<AssetExtendedResponse> remoteAssets, int? orgId)
        {
            var assets = await _assetRepository.GetShrunkAssetsAsync(orgId);

            foreach (var p in remoteAssets)
            {
                var asset = assets.FirstOrDefault(x => x.AssetID == p.AssetID);
                if (asset != null)
                {
                    // The matched shrunk asset is loaded in detail before the comparison, and the
                    // measurements copied below come from this load.
                    await _assetRepository.LoadAssetDetailAsync(asset);

                    if (p.LastMeasurementTimeStamp < asset.LastMeasurementTimeStamp)
                    {
                        p.Measurements = asset.Measurements;
                        p.LastSyncTimeStamp = asset.LastSyncTimeStamp;
                        p.LastMeasurementTimeStamp = asset.LastMeasurementTimeStamp;
                    }
                }
            }
        }
    }
}
