/*
 * Stores measurements together with their trend data children and reads back the newest trend
 * entry for an asset. PutAsync upserts the measurement and each trend row, linking them through
 * the measurement's UniqueID. GetLastMeasurementDataAsync finds the asset's latest measurement,
 * loads its children and picks the latest trend entry.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementDataRepository : SqlCascadeRepository<MeasurementData, MeasurementDataDb>
    {
        public async Task<MeasurementTrendData> GetLastMeasurementDataAsync(string assetUniqueID)
        {
            MeasurementTrendData result = null;
            await InvokeQueryAsync(connection =>
                                   {
                                       // Sorting by MeasurementTakenOn in descending order before
                                       // filtering makes the first match the asset's most recently
                                       // taken measurement.
                                       var dbItem = connection.Table<MeasurementDataDb>()
                                                              .OrderByDescending(m => m.MeasurementTakenOn)
                                                              ?.FirstOrDefault(p => p.AssetUniqueID == assetUniqueID);

                                       if (dbItem != null)
                                       {
                                           // The true argument asks for recursive loading of
                                           // children, which fills TrendData on dbItem.
                                           connection.GetChildren<MeasurementDataDb>(dbItem, true);

                                           // This picks the trend entry with the latest
                                           // MeasurementCreatedOn. The result stays null when the
                                           // asset has no measurement or the measurement has no
                                           // trend rows.
                                           result = dbItem?.TrendData?.OrderByDescending(m => m.MeasurementCreatedOn)
                                                          ?.FirstOrDefault()
                                                          ?.Map<MeasurementTrendData>();
                                       }
                                   });

            return result;
        }

        /// <inheritdoc/>
        public override async Task PutAsync(MeasurementData item)
        {
            await InvokeQueryAsync(p =>
                                   {
                                       var dbItem = MapUtils.Map<MeasurementDataDb>(item);
                                       // InsertOrReplace lets the same measurement be put again
                                       // and overwrite its row. Trend rows already stored but
                                       // absent from the new item are left in place.
                                       p.InsertOrReplace(dbItem);
                                       dbItem.TrendData?.Foreach(t =>
                                                                 {
                                                                     // Each trend row is tied to its parent through the
                                                                     // parent's UniqueID.
                                                                     t.MeasurementDataUniqueId = dbItem.UniqueID;
                                                                     p.InsertOrReplace(t);
                                                                 });
                                   });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        /// <inheritdoc/>
        protected override Profile ProvideMapProfile()
        {
            return new MeasurementLocalMapProfile();
        }
    }

    internal class MeasurementLocalMapProfile : Profile
    {
        public MeasurementLocalMapProfile()
        {
            this.CreateMapExt<MeasurementData, MeasurementDataDb>();
            this.CreateMapExt<MeasurementTrendData, MeasurementTrendDataDb>();
        }
    }
}
