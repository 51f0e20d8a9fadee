/*
 * Uploads the raw measurement requests stored for one asset. It finds the asset by the change
 * log's entity id, merges every stored request for that asset into one TimeBasedKPIRequest, and
 * posts it through the time-based analytics API. The stored requests are deleted only after a
 * successful post, so a failed post leaves them in the repository. A missing asset or an empty
 * request list reports the entry done without a request.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddRawDataSyncTask : SyncTaskBase
    {
        public AddRawDataSyncTask(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            RawDataRequestRepository rawDataRequestRepository,
            AssetRepository assetRepository) : base(apiInvoker, connectivity)
        {
            _localization = localization;
            _rawDataRequestRepository = rawDataRequestRepository;
            _assetRepository = assetRepository;
        }

        private readonly ILocalization _localization;

        private readonly RawDataRequestRepository _rawDataRequestRepository;

        private readonly AssetRepository _assetRepository;

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddRawData;

        protected override async Task ExecuteAsync()
        {
            // The type pattern fails on a null result, which sends a missing asset to the done
            // branch at the end.
            if (await _assetRepository.FindAsync(p => p.UniqueID == ChangeLog.EntityId) is AssetExtendedResponse asset)
            {
                var rawDataRequests = await _rawDataRequestRepository.FindAllAsync(p => p.AssetUniqueID == asset.UniqueID);
                // The ?.Any() == true test treats a null result the same as an empty list.
                if (rawDataRequests?.Any() == true)
                {
                    // Values from all stored requests are concatenated in the order the repository
                    // returns them. For example, two stored requests with 3 and 2 values become
                    // one request with 5 values.
                    var mergedRequest = new TimeBasedKPIRequest
                    {
                        AssetID = asset.AssetID,
                        AssetUniqueID = asset.UniqueID,
                        Values = rawDataRequests.SelectMany(p => p.Values).ToList(),
                    };

                    var jobName = string.Format(_localization.GetString("Sync_AddRawData"), asset.AssetName);
                    var result = await InvokeApiAsync(jobName, TimeBasedAnalyticsApi.PostRawData(mergedRequest));
                    if (result == SyncResult.Success)
                    {
                        // The delete uses the same AssetUniqueID filter as the read, which clears
                        // every stored request for this asset.
                        await _rawDataRequestRepository.DeleteAllAsync(p => p.AssetUniqueID == asset.UniqueID);
                    }
                }
                else
                {
                    Callback?.OnSyncJobDone(ChangeLog);
                }
            }
            else
            {
                Callback?.OnSyncJobDone(ChangeLog);
            }
        }
    }
}
