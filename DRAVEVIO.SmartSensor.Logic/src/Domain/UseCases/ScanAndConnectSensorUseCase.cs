/*
 * Scans until a device named like the sensor's DeviceID shows up, or until the timeout or Stop
 * cancels the scan, then opens a connection to it. The scan callback sets a local flag and cancels
 * the scan itself, so only that flag tells a find from a timeout. Exceptions from any step are
 * caught, and every path that does not reach success ends in the single OnConnectFail at the end.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Waits until the sensor advertises again (e.g. after a reboot) and connects to it.
    /// </summary>
    public class ScanAndConnectSensorUseCase : IUseCase<ScanAndConnectSensorUseCase.Parameter, ScanAndConnectSensorUseCase.ICallback>
    {
        private CancellationTokenSource _scan;

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            var deviceId = parameter.SensorInfo.DeviceID;
            // The source cancels itself after ScanTimeout, 30 s by default; the local copy ties
            // this run's callback to its own source even if a later run replaces _scan.
            var scan = _scan = new CancellationTokenSource(parameter.ScanTimeout);
            var found = false;
            try
            {
                await ConnectivityCoreSdk.Scanner.ScanAsync((device, change) =>
                {
                    // Any change type except Exits counts as found.
                    if (device.Name == deviceId && change != SensorStautusChangeType.Exits)
                    {
                        found = true;
                        scan.Cancel();
                    }
                }, TimeSpan.FromSeconds(10), scan.Token);
                // Checked because the scan also ends on timeout or Stop, with found still false.
                if (found)
                {
                    var device = ConnectivityCoreSdk.Scanner.GetDevice(deviceId);
                    await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                    // With AutoConnectionClose the connection only proves the sensor is reachable
                    // and is closed again before success is reported.
                    if (parameter.AutoConnectionClose)
                        await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                    callback?.OnConnectSuccess();
                    return;
                }
            }
            catch (Exception)
            {
            }
            // Reached when the sensor was not found or any step above threw.
            callback?.OnConnectFail();
        }

        public void Stop()
        {
            _scan?.Cancel();
        }

        public class Parameter : Sensors.Contracts.Jobs.SdkJobParameterBase
        {
            public TimeSpan ScanTimeout { get; set; } = TimeSpan.FromSeconds(30);
        }

        public interface ICallback
        {
            void OnConnectSuccess();
            void OnConnectFail();
        }
    }
}
