namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Platform
{
    public interface ISqlitePlatformProvider
    {
        /// <summary>
        /// Path where the databases should be saved.
        /// </summary>
        string GetDatabasePath();

        /// <summary>
        /// Path of the separate cache database.
        /// </summary>
        string GetCacheDatabasePath();
    }
}
