// Android host stand-in: the database files' place, a folder of the app's data (DRAVEVIO_DATA_DIR if set).
using System;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class SqlitePlatformProvider : ISqlitePlatformProvider
    {
        public string GetDatabasePath() => Path.Combine(GetDataFolder(), "SmartSensor.db3");

        public string GetCacheDatabasePath() => Path.Combine(GetDataFolder(), "SmartSensorCache.db3");

        internal static string GetDataFolder()
        {
            var folder = Environment.GetEnvironmentVariable("DRAVEVIO_DATA_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DRAVEVIO.SmartSensor");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
