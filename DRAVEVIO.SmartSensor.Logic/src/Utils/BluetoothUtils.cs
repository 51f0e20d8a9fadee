using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class BluetoothUtils
    {
        /// <summary>
        /// Runs an operation that talks to a sensor in range only with Bluetooth on, asking to switch
        /// it on first; when it stays off, onBluetoothOff runs instead. Out of range nothing goes over
        /// Bluetooth, so the operation runs as it is.
        /// </summary>
        public static async Task InvokeBleOperationAsync(Func<Task> operation, Action onBluetoothOff, SensorRange sensorRange)
        {
            var platform = DependencyManager.Resolve<IPlatformFeatures>();
            if (sensorRange != SensorRange.OutOfRange && !platform.IsBluetoothActive() && !(platform.ActivateBluetooth() && platform.IsBluetoothActive()))
            {
                onBluetoothOff?.Invoke();
                return;
            }
            await operation();
        }
    }
}
