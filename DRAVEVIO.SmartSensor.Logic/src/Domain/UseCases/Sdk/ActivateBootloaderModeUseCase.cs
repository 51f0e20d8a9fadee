/*
 * Runs the SDK job that puts a sensor into bootloader mode and forwards its outcome to this use
 * case's own callback. On success, ActivateDfuMode switches the device's type and the sensor
 * info's type key to their DFU values before success is reported, and it keeps the previous values
 * in two fields. StopUseCase runs the base stop and then DeactivateDfuMode, which puts those saved
 * values back.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ActivateBootloaderModeUseCase : SdkBaseUseCase<ISdkJob, ActivateBootloaderModeUseCase.Parameter, ActivateBootloaderModeUseCase.ICallback>, Sensors.Contracts.Jobs.ActivateBootloaderMode.ICallback
    {
        /// <summary>
        /// Holds the type key that was in place before ActivateDfuMode ran. It stays null until a
        /// successful job, and DeactivateDfuMode checks that null before restoring.
        /// </summary>
        private SensorTypeKey _sensorTypeKeyOriginal;
        private DeviceType _deviceTypeOriginal;

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// The base stop comes first, and then the DFU values are reverted.
        /// </summary>
        protected override void StopUseCase()
        {
            base.StopUseCase();
            DeactivateDfuMode();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnActivateBootloaderModeFail(error);
        }

        void Sensors.Contracts.Jobs.ActivateBootloaderMode.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                // This runs before the success callback, so listeners already see the DFU device
                // type and the Dfu type key.
                ActivateDfuMode();
                Callback?.OnActivateBootloaderModeSuccess();
            }
            else
            {
                Callback?.OnActivateBootloaderModeFail(message);
            }
        }

        private void ActivateDfuMode()
        {
            // If the job or the device is missing, nothing is switched, and the original fields
            // stay unset.
            var device = SdkJob?.GetDevice(Parameters.SensorInfo.DeviceID);
            if (device != null)
            {
                _deviceTypeOriginal = device.DeviceType;
                device.DeviceType = DeviceConstants.DFUDeviceType;

                _sensorTypeKeyOriginal = Parameters.SensorInfo.SensorTypeKey;
                Parameters.SensorInfo.SensorTypeKey = SensorTypeKey.Dfu;
            }
        }

        private void DeactivateDfuMode()
        {
            var device = SdkJob?.GetDevice(Parameters.SensorInfo.DeviceID);
            // The restore happens only when ActivateDfuMode saved the originals. Stopping before a
            // successful job therefore leaves the device and the parameters untouched.
            if (device != null && _deviceTypeOriginal != null && _sensorTypeKeyOriginal != null)
            {
                device.DeviceType = _deviceTypeOriginal;
                Parameters.SensorInfo.SensorTypeKey = _sensorTypeKeyOriginal;
            }
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.Parameter
        {
        }

        public interface ICallback
        {
            void OnActivateBootloaderModeSuccess();
            void OnActivateBootloaderModeFail(string message);
        }
    }
}
