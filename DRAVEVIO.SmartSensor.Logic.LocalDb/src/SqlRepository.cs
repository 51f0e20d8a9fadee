using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    /// <summary>
    /// Base class for generic SQLite repositories
    /// </summary>
    /// <typeparam name="TData">The type of the model class</typeparam>
    /// <typeparam name="TDataDb">The type of the SQLite model class</typeparam>
    public abstract class SqlRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
    where TData : new()
    where TDataDb : new()
    {
        /// <summary>
        /// Save or update the given model
        /// </summary>
        /// <param name="item">The element to save</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public virtual async Task PutAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                //Json and Mandatory mappings are not needed if actual objects are being passed than in model's DB object
                connection.InsertOrReplace(MapUtils.Map<TDataDb>(item));
            });
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        /// <summary>
        /// Save or update with an enumerable of elements
        /// </summary>
        /// <param name="items">The elements to save</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task PutAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                // The "OR REPLACE" extra makes the batch an upsert, matching the single-item
                // PutAsync.
                connection.InsertAll(MapUtils.Map<TDataDb>(items), "OR REPLACE", true);
            });
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
        }

        /// <summary>
        /// Deletes all records of entity and save the new one
        /// </summary>
        /// <param name="item">Element to save</param>
        /// <param name="database">Database to query</param>
        /// <returns></returns>
        public async Task PutAfterCleanAsync(TData item, DatabaseLocation database = DatabaseLocation.Default)
        {
            await InvokeQueryAsync(connection =>
            {
                // DeleteAll clears only this table; child tables are left untouched.
                connection.DeleteAll<TDataDb>();
                // Plain insert after the clear; a duplicate key within the batch would fail and
                // roll back the clear.
                connection.Insert(MapUtils.Map<TDataDb>(item));
            }, database);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

        /// <summary>
        /// Deletes all records of entity and save the new ones
        /// </summary>
        /// <param name="items">Element list to save</param>
        /// <param name="database">Database to query</param>
        /// <returns></returns>
        public async Task PutAfterCleanAsync(IEnumerable<TData> items, DatabaseLocation database = DatabaseLocation.Default)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.DeleteAll<TDataDb>();
                connection.InsertAll(MapUtils.Map<TDataDb>(items), true);
            }, database);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        /// <summary>
        /// Delete a record of an entity by its primary key
        /// </summary>
        /// <param name="key">Primary key value</param>
        /// <returns></returns>
        public async Task DeleteByKeyAsync(object key)
        {
            TData deletedItem = default(TData);
            await InvokeQueryAsync(connection =>
            {
                // A missing key gives null from Find, in which case nothing is deleted.
                var model = connection.Find<TDataDb>(key);
                if (model == null) return;
                connection.Delete(model);
                deletedItem = MapUtils.Map<TData>(model);
            });

            if (deletedItem != null) DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
        }

        /// <summary>
        /// Gets all records of entity with children values
        /// </summary>
        /// <param name="database">Database to query</param>
        /// <returns>All records of entity with children values</returns>
        public async Task<IEnumerable<TData>> GetAllAsync(DatabaseLocation database = DatabaseLocation.Default)
        {
            IEnumerable<TData> result = null;
            await InvokeQueryAsync(connection =>
            {
                // Reads only this table's columns; relationship properties stay unset despite the
                // summary.
                result = MapUtils.Map<TData>(connection.Table<TDataDb>());
            }, database);
            return result;
        }

        /// <summary>
        /// Deletes an entity with its children
        /// </summary>
        /// <param name="item">Element to delete</param>
        /// <returns></returns>
        public async Task DeleteAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                //Json and Mandatory mappings are not needed if actual objects are being passed than in model's DB object
                connection.Delete(MapUtils.Map<TDataDb>(item));
            });
            DispatchModifyEvent(RepositoryModifyAction.Remove, item);
        }

        /// <summary>
        /// Find a record of an entity by its condition
        /// </summary>
        /// <param name="query">Conditions to query</param>
        /// <returns></returns>
        public async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
        {
            TData result = default(TData);
            await InvokeQueryAsync(connection =>
            {
                // FirstOrDefault may be null, and the mapper's result for null decides what
                // callers receive.
                result = MapUtils.Map<TData>(connection.Table<TDataDb>().Where(query).FirstOrDefault());
            });
            return result;
        }

        /// <summary>
        /// Find all records of an entity by its condition
        /// </summary>
        /// <param name="query">Conditions to query</param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query)
        {
            IEnumerable<TData> result = null;
            await InvokeQueryAsync(connection =>
            {
                // Mapping enumerates the query inside the transaction, so the rows are read before
                // the connection is released.
                result = MapUtils.Map<TData>(connection.Table<TDataDb>().Where(query));
            });
            return result;
        }

        /// <summary>
        /// Deletes all records of an entity
        /// </summary>
        /// <returns></returns>
        public async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                connection.DeleteAll<TDataDb>();
            });
            DispatchModifyEvent(RepositoryModifyAction.Clear);
        }
    }
}
