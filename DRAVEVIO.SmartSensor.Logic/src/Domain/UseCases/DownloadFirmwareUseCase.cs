/*
 * Turns the update list into the distinct firmware IDs that have an update available. It can first
 * remove stored files for other IDs. It then downloads each ID the file repository still lists for
 * download and stores the file base64-encoded, with its path as the file name. Any exception stops
 * the run and is reported as a network error; otherwise success is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Fetches the firmware files of the given updates that are not stored yet, from the path the
    /// firmware details give, and optionally drops stored files no update needs.
    /// </summary>
    public class DownloadFirmwareUseCase : IUseCase<DownloadFirmwareUseCase.Parameters, DownloadFirmwareUseCase.ICallback>
    {
        /// <summary>
        /// One static client is shared by all instances for every download.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        private readonly FirmwareFileRepository _firmwareFileRepository;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepository;

        public DownloadFirmwareUseCase(FirmwareFileRepository firmwareFileRepository, FirmwareDetailsRepository firmwareDetailsRepository)
        {
            _firmwareFileRepository = firmwareFileRepository;
            _firmwareDetailsRepository = firmwareDetailsRepository;
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            // Example: updates (available, 7), (available, 7) and (not available, 9) give [7];
            // null entries and a null list give an empty list.
            var firmwareIds = parameter.FirmwaresInformation?.Where(f => f?.UpdateAvailable == true).Select(f => f.UpdateFirmwareID).Distinct().ToList() ?? new List<int>();
            try
            {
                // Cleaning runs before downloading and uses the same ID list.
                if (parameter.RemoveUnneededFiles)
                    await _firmwareFileRepository.CleanFilesExceptAsync(firmwareIds);
                foreach (var firmwareId in await _firmwareFileRepository.FilterFirmwaresForDownloadAsync(firmwareIds))
                {
                    var details = await _firmwareDetailsRepository.FindAsync(d => d.FirmwareID == firmwareId);
                    // IDs without details or without a path are skipped silently and do not fail
                    // the run.
                    if (string.IsNullOrEmpty(details?.FirmwarePath))
                        continue;
                    // The path is resolved relative to the API base address by standard URI rules.
                    var content = await Http.GetByteArrayAsync(new Uri(new Uri(ApiSettings.ApiUrl), details.FirmwarePath));
                    await _firmwareFileRepository.PutAsync(new FirmwareFileResponse
                    {
                        FirmwareId = firmwareId,
                        FileName = details.FirmwarePath,
                        FirmwareContent = Convert.ToBase64String(content)
                    });
                }
            }
            catch (Exception ex)
            {
                callback?.OnDownloadFirmwareFail(new ApiError(ApiErrorCode.NetworkError, ex.Message));
                return;
            }
            callback?.OnDownloadFirmwareSuccess();
        }

        public void Stop()
        {
        }

        public class Parameters
        {
            public IEnumerable<FirmwareUpdateResponse> FirmwaresInformation { get; set; }

            public bool RemoveUnneededFiles { get; set; }
        }

        public interface ICallback
        {
            void OnDownloadFirmwareSuccess();
            void OnDownloadFirmwareFail(ApiError error);
        }
    }
}
