using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    /// <summary>
    /// Base class for generic SQLite repositories that supports cascade operations
    /// </summary>
    /// <typeparam name="TData">The type of the model class</typeparam>
    /// <typeparam name="TDataDb">The type of the SQLite model class</typeparam>
    public abstract class SqlCascadeRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
    where TData : new()
    where TDataDb : new()
    {
        /// <summary>
        /// Save or update the given model with its children
        /// </summary>
        /// <param name="item">The element to save</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public virtual async Task PutAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                //Json and Mandatory mappings are not needed if actual objects are being passed than in model's DB object
                connection.InsertOrReplaceWithChildren(MapUtils.Map<TDataDb>(item), true);
            });
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        /// <summary>
        /// Save or update with an enumerable of elements
        /// </summary>
        /// <param name="items">The elements to save</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        public virtual async Task PutAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.InsertOrReplaceAllWithChildren(MapUtils.Map<TDataDb>(items), true);
            });
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
        }

        /// <summary>
        /// Deletes all records of entity and save the new one
        /// </summary>
        /// <param name="item">Element to save</param>
        /// <param name="database">Database to query</param>
        /// <returns></returns>
        public virtual async Task PutAfterCleanAsync(TData item, DatabaseLocation database = DatabaseLocation.Default)
        {
            await InvokeQueryAsync(connection =>
            {
                // Deletion and insert run in one transaction, so readers never see the table empty
                // unless the insert fails and everything rolls back.
                DeleteAllRecursive(connection);
                // Plain insert rather than replace is used because the table was just emptied.
                connection.InsertWithChildren(MapUtils.Map<TDataDb>(item), true);
            }, database);
            // Initialize tells listeners to replace their state rather than merge it.
            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

        /// <summary>
        /// Deletes all records of entity and save the new ones
        /// </summary>
        /// <param name="items">Element list to save</param>
        /// <param name="database">Database to query</param>
        /// <returns></returns>
        public virtual async Task PutAfterCleanAsync(IEnumerable<TData> items, DatabaseLocation database = DatabaseLocation.Default)
        {
            await InvokeQueryAsync(connection =>
            {
                DeleteAllRecursive(connection);
                connection.InsertAllWithChildren(MapUtils.Map<TDataDb>(items), true);
            }, database);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        /// <summary>
        /// Delete a record of an entity by its primary key
        /// </summary>
        /// <param name="key">Primary key value</param>
        /// <returns></returns>
        public virtual async Task DeleteByKeyAsync(object key)
        {
            TData deletedItem = default(TData);
            await InvokeQueryAsync(connection =>
            {
                // If no row matches the key, model is null and nothing is deleted or reported.
                var model = connection.Find<TDataDb>(key);
                if (model == null)
                    return;
                // Recursive delete also removes children marked for cascade.
                connection.Delete(model, true);
                // Mapped before the event so listeners get the removed record.
                deletedItem = MapUtils.Map<TData>(model);
            });
            if (deletedItem != null)
                DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
        }

        /// <summary>
        /// Gets all records of entity with children values
        /// </summary>
        /// <param name="database">Database to query</param>
        /// <returns>All records of entity with children values</returns>
        public virtual async Task<IEnumerable<TData>> GetAllAsync(DatabaseLocation database = DatabaseLocation.Default)
        {
            IEnumerable<TData> result = null;
            await InvokeQueryAsync(connection =>
            {
                result = MapUtils.Map<TData>(connection.GetAllWithChildren<TDataDb>(recursive: true));
            }, database);
            return result;
        }

        /// <summary>
        /// Deletes an entity with its children
        /// </summary>
        /// <param name="item">Element to delete</param>
        /// <returns></returns>
        public virtual async Task DeleteAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                //Json and Mandatory mappings are not needed when object are being pass as model
                connection.Delete(MapUtils.Map<TDataDb>(item), true);
            });
            DispatchModifyEvent(RepositoryModifyAction.Remove, item);
        }

        /// <summary>
        /// Deletes all records of entity by its conditions
        /// </summary>
        /// <param name="query">Conditions to query</param>
        /// <returns></returns>
        public virtual async Task DeleteAllAsync(Expression<Func<TDataDb, bool>> query)
        {
            // Matching records are read first, in a separate transaction, so the event can report
            // them; a row added in between is deleted but not reported.
            IEnumerable<TData> items = await FindAllAsync(query);
            await InvokeQueryAsync(connection =>
            {
                // This table-level delete does not cascade, so child rows of removed records
                // remain.
                connection.Table<TDataDb>().Delete(query);
            });
            DispatchModifyEvent(RepositoryModifyAction.Remove, items);
        }

        /// <summary>
        /// Find a record of an entity by its condition
        /// </summary>
        /// <param name="query">Conditions to query</param>
        /// <returns></returns>
        public virtual async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
        {
            TData result = default(TData);
            await InvokeQueryAsync(connection =>
            {
                var element = connection.Table<TDataDb>().Where(query).FirstOrDefault();
                if (element != null)
                {
                    // The query alone does not load relationships; children are filled in
                    // recursively before mapping.
                    connection.GetChildren<TDataDb>(element, true);
                    result = MapUtils.Map<TData>(element);
                }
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
                var elements = connection.Table<TDataDb>().Where(query).ToList();
                // ToList never returns null, so result is always a list, possibly empty.
                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        connection.GetChildren<TDataDb>(element, true);
                    }
                    result = MapUtils.Map<TData>(elements);
                }
            });
            return result;
        }

        /// <summary>
        /// Deletes all records of an entity
        /// </summary>
        /// <returns></returns>
        public virtual async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                DeleteAllRecursive(connection);
            });
            // Clear carries an empty list rather than the deleted records.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
        }

        /// <summary>
        /// Deletes row by row so each record's children cascade, unlike DeleteAll which only clears
        /// this table.
        /// </summary>
        private void DeleteAllRecursive(SQLiteConnection connection)
        {
            var table = connection.Table<TDataDb>();
            foreach (var child in table)
                connection.Delete(child, true);
        }
    }
}
