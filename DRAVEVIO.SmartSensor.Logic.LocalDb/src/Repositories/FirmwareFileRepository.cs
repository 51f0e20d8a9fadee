/*
 * Tracks which firmware files are already stored locally. One method reports which of the given
 * firmware ids have no stored file row, and the other deletes every file row whose firmware id
 * falls outside a given set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;

using AutoMapper;

using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareFileRepository : SqlRepository<FirmwareFileResponse, FirmwareFileDb>
    {
        public async Task<IEnumerable<int>> FilterFirmwaresForDownloadAsync(IEnumerable<int> firmwareIds)
        {
            List<int> idsToDownload = new List<int>();
            await InvokeQueryAsync(p =>
                             {
                                 foreach (var id in firmwareIds)
                                 {
                                     // This runs one count query per id. For example, ids {1, 2,
                                     // 3} with only firmware 2 stored yield [1, 3], and an id that
                                     // is listed twice and missing is returned twice.
                                     int count = p.Table<FirmwareFileDb>().Count(q => q.FirmwareId == id);

                                     if (count == 0)
                                     {
                                         idsToDownload.Add(id);
                                     }
                                 }
                             });

            return idsToDownload;
        }

        public async Task CleanFilesExceptAsync(IEnumerable<int> firmwareIds)
        {
            // Every row whose FirmwareId is not in firmwareIds is deleted, so an empty collection
            // deletes all rows.
            await InvokeQueryAsync(p => { p.Table<FirmwareFileDb>().Delete(q => !firmwareIds.Contains(q.FirmwareId)); });
        }

        /// <inheritdoc/>
        protected override Profile ProvideMapProfile()
        {
            return new FirmwareFileMapProfile();
        }
    }

    internal class FirmwareFileMapProfile : Profile
    {
        public FirmwareFileMapProfile()
        {
            this.CreateMapExt<FirmwareFileDb, FirmwareFileResponse>();
        }
    }
}
