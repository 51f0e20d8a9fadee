using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The app's start and its database are one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.SmartSensor.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// The app's data folder (database files) of this test run: a new temporary folder.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "dravevio-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Initialize()
        {
            Environment.SetEnvironmentVariable("DRAVEVIO_DATA_DIR", DataFolder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(DataFolder, true);
        }
    }
}
