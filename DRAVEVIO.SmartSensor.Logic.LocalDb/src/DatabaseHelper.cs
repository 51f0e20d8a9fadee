/*
 * Opens one SQLite connection to the main database and one to the cache database. InitializeAsync
 * creates a table on both for every [Table] class in the Models namespace, then completes _tcs.
 * GetConnectionAsync waits on _tcs, so no query reaches a connection before both databases have
 * their tables. If initialization throws, waiting queries receive the same exception.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using SQLite;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public static class DatabaseHelper
    {
        private const string ModelNamespace = "DRAVEVIO.SmartSensor.Logic.LocalDb.Models";
        private static readonly IAppLogger _logger;
        private static readonly SQLiteAsyncConnection _mainDatabaseConnection;
        private static readonly SQLiteAsyncConnection _cacheDatabaseConnection;
        // Queries that come before InitializeAsync has finished wait on this; RunContinuationsAsynchronously
        // keeps waiting queries from running inline on the initializing thread.
        private static readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// Runs the first time the class is used. It opens both connections but creates no tables,
        /// so ISqlitePlatformProvider and IAppLogger must already be registered by then.
        /// </summary>
        static DatabaseHelper()
        {
            _logger = DependencyManager.Resolve<IAppLogger>();
            var sqlitePlatformProvider = DependencyManager.Resolve<ISqlitePlatformProvider>();

            _mainDatabaseConnection = new SQLiteAsyncConnection(sqlitePlatformProvider.GetDatabasePath(), GetConnectionFlags());
            _cacheDatabaseConnection = new SQLiteAsyncConnection(sqlitePlatformProvider.GetCacheDatabasePath(), GetConnectionFlags());
        }

        /// <summary>
        /// Works on the thread pool. The rethrow makes the failure visible to the caller as well as
        /// to waiting queries. Because of TrySet, a second call does not throw when it completes
        /// _tcs again.
        /// </summary>
        public static Task InitializeAsync() => Task.Run(async () =>
        {
            var sw = Stopwatch.StartNew();
            try
            {
                // The mapper is set up before any table is created, so a failure here also faults
                // every waiting query.
                Mapping.DbMapper.Initialize();
                await CreateTablesAsync(_mainDatabaseConnection);
                await CreateTablesAsync(_cacheDatabaseConnection);
            }
            catch (Exception ex)
            {
                // Waiting queries get the failure instead of waiting forever.
                _tcs.TrySetException(ex);
                throw;
            }
            // Released only after both databases have their tables.
            _tcs.TrySetResult(true);
            sw.Stop();
            // For example, a run of 0.42 seconds logs "[LOCALDB] Initialize DB : 0.42 secs".
            _logger.Log($"[LOCALDB] Initialize DB : {string.Format("{0} secs", sw.Elapsed.TotalSeconds)}");
        });

        internal static async Task<SQLiteAsyncConnection> GetConnectionAsync(DatabaseLocation database = DatabaseLocation.Default)
        {
            await _tcs.Task;
            // Default picks the main database, and any other DatabaseLocation value picks the
            // cache.
            return database == DatabaseLocation.Default ? _mainDatabaseConnection : _cacheDatabaseConnection;
        }

        private static async Task CreateTablesAsync(SQLiteAsyncConnection connection)
        {
            var tableTypes = GetAllTableTypes();
            // With CreateFlags.None nothing is added implicitly, so each model has to declare its
            // own keys with attributes.
            await connection.CreateTablesAsync(CreateFlags.None, tableTypes.ToArray());
        }

        /// <summary>
        /// FullMutex serializes calls on each connection. Create makes the database file if it does
        /// not exist.
        /// </summary>
        private static SQLiteOpenFlags GetConnectionFlags()
        {
            // enable Multi-Threaded Database Access: http://www.sqlite.org/threadsafe.html
            return SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.Create;
        }

        /// <summary>
        /// Evaluated lazily, each time it is enumerated.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Type> GetAllTableTypes()
        {
            var assembly = typeof(DatabaseHelper).GetTypeInfo().Assembly;
            var modelClasses = assembly.DefinedTypes.Where(p => p.Namespace.Equals(ModelNamespace));
            foreach (var type in modelClasses)
            {
                // Classes in the Models namespace that lack [Table] are skipped, so they get no
                // table.
                if (type.GetCustomAttributes(typeof(TableAttribute)).Any())
                {
                    yield return type.AsType();
                }
            }
        }
    }
}
