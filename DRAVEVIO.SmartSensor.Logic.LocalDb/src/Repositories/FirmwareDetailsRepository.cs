/*
 * Keeps firmware details in the local SQLite store as one parent row plus three child tables:
 * measurement types, sensor features and properties. The child rows are tied to the parent by
 * FirmwareID. CleanAsync and PutAfterCleanAsync empty all four tables, and PutAfterCleanAsync then
 * bulk-inserts a new set with InsertAllWithChildren. PutAsync replaces a single firmware by
 * deleting its parent and child rows and inserting them again. Both put methods raise a modify
 * event only after the InvokeQueryAsync write has been awaited, and FirmwareDetailsMapProfile
 * supplies the maps between the database models and the response types.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareDetailsRepository : SqlCascadeRepository<FirmwareDetailsResponse, FirmwareDetailsDb>
    {
        public override async Task CleanAsync()
        {
            await InvokeQueryAsync(p =>
            {
                // Child tables are emptied before the parent table, in the same order
                // PutAfterCleanAsync uses.
                p.DeleteAll<FirmwareMeasurementTypeDb>();
                p.DeleteAll<FirmwareSensorFeatureDb>();
                p.DeleteAll<FirmwarePropertyDb>();
                p.DeleteAll<FirmwareDetailsDb>();
            });
        }

        public override async Task PutAsync(FirmwareDetailsResponse item)
        {
            await InvokeQueryAsync(p =>
                                   {
                                       var dbItem = MapUtils.Map<FirmwareDetailsDb>(item);

                                       // Delete<T> takes a primary key here, so FirmwareID
                                       // identifies the parent row. Removing that row and every
                                       // child with the same FirmwareID first makes a repeated put
                                       // replace the old data rather than add to it. For example,
                                       // putting firmware 7 with three measurement types and then
                                       // again with two leaves two rows.
                                       p.Delete<FirmwareDetailsDb>(dbItem.FirmwareID);
                                       p.Table<FirmwareMeasurementTypeDb>().Delete(t => t.FirmwareID == dbItem.FirmwareID);
                                       p.Table<FirmwareSensorFeatureDb>().Delete(t => t.FirmwareID == dbItem.FirmwareID);
                                       p.Table<FirmwarePropertyDb>().Delete(t => t.FirmwareID == dbItem.FirmwareID);
                                       // A plain Insert can succeed here because the row with this
                                       // key was deleted just above.
                                       p.Insert(dbItem);
                                       dbItem.MeasurementTypes?.Foreach(t =>
                                                                        {
                                                                            // Each child is stamped with the parent's FirmwareID
                                                                            // before it is inserted, since that column is what
                                                                            // the deletes above match on. A null collection is
                                                                            // skipped.
                                                                            t.FirmwareID = dbItem.FirmwareID;
                                                                            p.Insert(t);
                                                                        });
                                       dbItem.SensorFeatures?.Foreach(t =>
                                                                      {
                                                                          t.FirmwareID = dbItem.FirmwareID;
                                                                          p.Insert(t);
                                                                      });
                                       dbItem.FirmwareProperties?.Foreach(t =>
                                                                          {
                                                                              t.FirmwareID = dbItem.FirmwareID;
                                                                              p.Insert(t);
                                                                          });
                                   });
            // This line runs only after the awaited write finishes without throwing, so listeners
            // never hear of a write that failed.
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        /// <inheritdoc/>
        public override async Task PutAfterCleanAsync(System.Collections.Generic.IEnumerable<FirmwareDetailsResponse> items, DatabaseLocation database = DatabaseLocation.Default)
        {
            await InvokeQueryAsync(p =>
                            {
                                // Clear current data
                                p.DeleteAll<FirmwareMeasurementTypeDb>();
                                p.DeleteAll<FirmwareSensorFeatureDb>();
                                p.DeleteAll<FirmwarePropertyDb>();
                                p.DeleteAll<FirmwareDetailsDb>();

                                // Put in new data
                                p.InsertAllWithChildren(items.Map<FirmwareDetailsDb>());
                            },
                           database);

            // The whole collection is dispatched once with Initialize, not as one AddOrUpdate per
            // item.
            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        /// <inheritdoc/>
        protected override Profile ProvideMapProfile()
        {
            return new FirmwareDetailsMapProfile();
        }
    }

    internal class FirmwareDetailsMapProfile : Profile
    {
        public FirmwareDetailsMapProfile()
        {
            this.CreateMapExt<FirmwareDetailsDb, FirmwareDetailsResponse>();
            // A type's null profile list (none stored) reads back as null, not as an empty list.
            this.CreateMapExt<FirmwareMeasurementTypeDb, FirmwareMeasurementTypeResponse>()
                .ForMember(d => d.ConfigurationProfiles, o => o.AllowNull());
            this.CreateMapExt<FirmwareSensorFeatureDb, FirmwareSensorFeatureResponse>();
            this.CreateMapExt<FirmwarePropertyResponse, FirmwarePropertyDb>();            
        }
    }
}
