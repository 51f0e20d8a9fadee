using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic
{
    /// <summary>
    /// The program's own start: loads the parts, then opens the first page. Created on first use,
    /// since the platform's crash hooks may fire before the app exists.
    /// </summary>
    public class AppLogic
    {
        private const string AssemblyPrefix = "DRAVEVIO.SmartSensor";
        private const string SessionKey = "Session";
        private const string IdTokenKey = "SessionIdToken";

        private static readonly Lazy<AppLogic> _current = new Lazy<AppLogic>(() => new AppLogic());

        public static AppLogic Current => _current.Value;

        private AppLogic()
        {
        }

        public void Start()
        {
            LoadParts();
            // Not awaited: repository calls wait until the database is ready.
            _ = DatabaseHelper.InitializeAsync();
            Configuration.SetHostingLocation(HostingLocation.Global);
            ApiSettings.SetApiUrl(Configuration.ApiUrl);
            // The asset list starts the sync engine; without a session there is nothing to sync.
            var navigation = DependencyManager.Resolve<INavigationManager>();
            var sessionStore = DependencyManager.Resolve<ISessionStore>();
            var localStorage = DependencyManager.Resolve<ILocalStorage>();
            var storedSession = localStorage.GetData<LoginResponse>(SessionKey);
            if (sessionStore.AuthSession == null && storedSession != null)
                sessionStore.SetSession(storedSession, storedSession.UserName, localStorage.GetData<string>(IdTokenKey));
            if (sessionStore.AuthSession != null)
                navigation.SetMainPage<IAssetListPage>(new AssetListViewModel.Parameters { IsSyncEnabled = true });
            else
                navigation.SetMainPage<ILoginPage>();
        }

        /// <summary>
        /// The process may be killed after a pause, so the logs kept in memory and the session are
        /// written out.
        /// </summary>
        public void OnSaveData()
        {
            var sessionStore = DependencyManager.Resolve<ISessionStore>();
            var localStorage = DependencyManager.Resolve<ILocalStorage>();
            localStorage.PutData(SessionKey, sessionStore.AuthSession);
            localStorage.PutData(IdTokenKey, sessionStore.OidcToken);
            _ = DependencyManager.Resolve<IAppLogger>().SaveLogsAsync();
        }

        /// <summary>
        /// Logs the crash, writes the logs out and queues a crash report for the next sync.
        /// </summary>
        public void OnCrash(Exception exception)
        {
            var logger = DependencyManager.Resolve<IAppLogger>();
            logger.Log($"Crash: {exception}", LogLevel.Critical);
            DependencyManager.Resolve<ISyncEngine>().CreateCrashLog();
            logger.SaveLogsAsync().Wait();
        }

        /// <summary>
        /// DependencyManager scans only loaded assemblies, so every part beside this one is loaded
        /// before the first resolve.
        /// </summary>
        private static void LoadParts()
        {
            var folder = Path.GetDirectoryName(typeof(AppLogic).Assembly.Location);
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToList();
            foreach (var file in Directory.GetFiles(folder, AssemblyPrefix + "*.dll"))
            {
                var name = AssemblyName.GetAssemblyName(file);
                if (!loaded.Contains(name.Name))
                    Assembly.Load(name);
            }
        }
    }
}
