using System;
using System.IO;
using System.Runtime.CompilerServices;
using DRAVEVIO.Cloud.Stub;
using DRAVEVIO.MsrDevice.Stub;
using DRAVEVIO.SmartSensor.Common.Network;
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

        /// <summary>
        /// One cloud replacement for the whole run, as the host starts one: sessions it issued stay
        /// valid from one test class to the next.
        /// </summary>
        public static CloudStub Cloud { get; private set; }

        /// <summary>
        /// One MSR unit stand-in for the whole run, in place of the unit's fixed address, whatever
        /// test reaches an MSR unit first.
        /// </summary>
        public static MsrDeviceStub Msr { get; private set; }

        public static string MsrUrl { get; private set; }

        [ModuleInitializer]
        internal static void Initialize()
        {
            Environment.SetEnvironmentVariable("DRAVEVIO_DATA_DIR", DataFolder);
            Cloud = CloudStub.Start();
            Environment.SetEnvironmentVariable(ApiSettings.ApiUrlVariable, Cloud.Url);
            Msr = new MsrDeviceStub();
            MsrUrl = Msr.Start();
            Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, MsrUrl);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(DataFolder, true);
        }
    }
}
