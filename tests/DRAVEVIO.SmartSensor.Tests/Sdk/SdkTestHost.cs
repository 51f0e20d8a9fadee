using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Ble;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// The SDK tests share the simulated radio and its sensors, so they run one after another.
    /// </summary>
    [CollectionDefinition(Name)]
    public class SdkTestHost
    {
        public const string Name = "Sdk";
        public const string Generic = "10150001";
        public const string OG = "10150002";
        public const string Faulty = "10150009";

        /// <summary>
        /// The passkey the simulated CoMo sensors keep (10150005 keeps one of its own): the code's default.
        /// </summary>
        public static readonly string CoMoPasskey = new DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils.CoMoUtils(SensorTypeKey.CoMoBaseGeneric).GetPasswordInformation().DefaultPasskey;

        public static SimulatedBleRadio Radio
        {
            get
            {
                ConnectivitySdk.Init(null);
                if (!(ConnectivityCoreSdk.BleRadio is SimulatedBleRadio))
                    ConnectivityCoreSdk.Init(ConnectivityCoreSdk.PlatformServices, new SimulatedBleRadio(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "sensors.json")));
                return (SimulatedBleRadio)ConnectivityCoreSdk.BleRadio;
            }
        }

        /// <summary>
        /// The sensor as a scan recognises it, on a fresh connection.
        /// </summary>
        public static async Task<Device> DeviceAsync(string name)
        {
            var device = DeviceConfigRegistry.Resolve(Radio.Devices.Single(d => d.Name == name));
            await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
            return device;
        }
    }

    /// <summary>
    /// A listener of any listener interface that records each call by method name.
    /// </summary>
    public class Recorder : DispatchProxy
    {
        public ConcurrentQueue<(string Method, object[] Args)> Calls { get; } = new ConcurrentQueue<(string, object[])>();

        public static (T Listener, Recorder Recorder) Of<T>() where T : class
        {
            var listener = Create<T, Recorder>();
            return (listener, (Recorder)(object)listener);
        }

        /// <summary>
        /// Runs the job registered under the key, without popups, as the use cases resolve it.
        /// </summary>
        public static async Task<Recorder> RunJobAsync<TJob, TParameter, TCallback>(SensorTypeKey key, TParameter parameter)
            where TJob : Contract.ISdkJob<TParameter, TCallback> where TParameter : Contract.SdkJobParameterBase where TCallback : class, Contract.ISdkJobCallback
        {
            var (callback, recorder) = Of<TCallback>();
            parameter.ShowPopups = false;
            await DependencyManager.ResolveKeyed<TJob>(key).ExecuteAsync(parameter, callback);
            return recorder;
        }

        public object[] Args(string method) => Calls.FirstOrDefault(c => c.Method == method).Args;

        public bool Has(string method) => Calls.Any(c => c.Method == method);

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Enqueue((targetMethod.Name, args));
            return null;
        }
    }
}
