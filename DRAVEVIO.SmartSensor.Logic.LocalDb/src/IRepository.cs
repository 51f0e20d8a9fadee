/*
 * Declares the repository contract for items of TData whose database form is TDataDb, plus a
 * change-notification delegate and the actions it reports. Queries are written against the
 * database form, while results come back as TData. Only the clean-then-put and get-all calls take
 * a DatabaseLocation.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public interface IRepository<TData, TDataDb>
    {
        Task PutAsync(TData item);

        Task PutAsync(IEnumerable<TData> items);

        Task PutAfterCleanAsync(TData item, DatabaseLocation database = DatabaseLocation.Default);

        Task PutAfterCleanAsync(IEnumerable<TData> items, DatabaseLocation database = DatabaseLocation.Default);

        Task<IEnumerable<TData>> GetAllAsync(DatabaseLocation database = DatabaseLocation.Default);

        Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query);

        Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query);

        /// <summary>
        /// Clean the entire database
        /// </summary>
        Task CleanAsync();
    }

    /// <summary>
    /// Handlers receive the action and the affected elements in TData form.
    /// </summary>
    public delegate void RepositoryModifiedEventHandler<TData>(RepositoryModifyAction action, IEnumerable<TData> elements);

    public enum RepositoryModifyAction
    {
        Initialize = 0,
        AddOrUpdate,
        Remove,
        Clear
    }
}
