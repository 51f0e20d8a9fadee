/*
 * Every query runs through InvokeQueryAsync. There, a static semaphore per database lets only one
 * query run at a time, across all repositories, and the action runs inside a transaction on the
 * thread pool. The generic layer adds a Modified event. After a write, the subclasses raise it on
 * the main thread with the affected items.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using AutoMapper;
using SQLite;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    /// <summary>
    /// Base class for generic SQLite repositories
    /// </summary>
    /// <typeparam name="TData">The type of the model class</typeparam>
    /// <typeparam name="TDataDb">The type of the SQLite model class</typeparam>
    public abstract class SqlRepositoryBase<TData, TDataDb> : SqlRepositoryBase
    {
        /// <summary>
        /// Static, so it is shared by every instance with the same TData and TDataDb. A subscriber
        /// on any instance hears changes made through all of them.
        /// </summary>
        private static event RepositoryModifiedEventHandler<TData> ModifiedEventHandler;

        protected void DispatchModifyEvent(RepositoryModifyAction action)
        {
            // A Clear notification therefore carries an empty list.
            DispatchModifyEvent(action, new TData[0]);
        }

        protected void DispatchModifyEvent(RepositoryModifyAction action, TData element)
        {
            DispatchModifyEvent(action, new TData[] { element });
        }

        protected void DispatchModifyEvent(RepositoryModifyAction action, IEnumerable<TData> elements)
        {
            // ToList runs later, on the main thread, so a lazy sequence is enumerated after the
            // query has finished. Each handler call receives a new list.
            Device.BeginInvokeOnMainThread(() =>
            {
                ModifiedEventHandler?.Invoke(action, elements.ToList());
            });
        }

        /// <summary>
        /// Manejador de eventos que se ejecuta cuando ocurre alguna modificación en la base de datos del repositorio
        /// </summary>
        public event RepositoryModifiedEventHandler<TData> Modified
        {
            add { ModifiedEventHandler += value; }
            remove { ModifiedEventHandler -= value; }
        }
    }

    public abstract class SqlRepositoryBase
    {
        /// <summary>
        /// Count 1: a second query on the same database waits until the first one releases.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private static readonly SemaphoreSlim _semaphoreCache = new SemaphoreSlim(1, 1);
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();

        protected abstract Profile ProvideMapProfile();

        protected async Task InvokeQueryAsync(Action<SQLiteConnection> action, DatabaseLocation database = DatabaseLocation.Default,
            [CallerMemberName]string callerName = "")
        {
            try
            {
                // Any non-Default location uses the cache semaphore, matching the connection
                // GetConnectionAsync returns.
                if (database == DatabaseLocation.Default)
                {
                    await _semaphore.WaitAsync();
                }
                else
                {
                    await _semaphoreCache.WaitAsync();
                }
                await Task.Run(async () =>
                {
                    var sw = Stopwatch.StartNew();
                    // Waits for initialization while holding the semaphore, so other queries on
                    // this database queue behind it.
                    var connection = await DatabaseHelper.GetConnectionAsync(database);
                    // The action runs synchronously inside one transaction. sqlite-net rolls the
                    // transaction back if the action throws, and the exception reaches the caller
                    // after the semaphore is released.
                    await connection.RunInTransactionAsync((transactionConnection) => action.Invoke(transactionConnection));
                    sw.Stop();
                    _logger.Log($"[LOCALDB] {this.GetType().Name} {callerName} : {string.Format("{0} secs", sw.Elapsed.TotalSeconds)}");
                });
            }
            finally
            {
                if (database == DatabaseLocation.Default)
                {
                    _semaphore.Release();
                }
                else
                {
                    _semaphoreCache.Release();
                }
            }
        }
    }
}
