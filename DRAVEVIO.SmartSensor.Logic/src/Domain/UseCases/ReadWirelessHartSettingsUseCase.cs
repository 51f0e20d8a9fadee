/*
 * Runs the WirelessHART settings SDK job and passes the settings it reads to the success callback.
 * A failed end goes through OnFail to a fail callback that carries no message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadWirelessHartSettings.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the WirelessHART settings of the sensor.
    /// </summary>
    public class ReadWirelessHartSettingsUseCase : SdkBaseUseCase<IJob, ReadWirelessHartSettingsUseCase.Parameter, ReadWirelessHartSettingsUseCase.ICallback>, Sensors.Contracts.Jobs.ReadWirelessHartSettings.ICallback
    {
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            // The error text is dropped; the caller's fail callback takes no argument.
            Callback?.OnReadWHSettingsFail();
        }

        void Sensors.Contracts.Jobs.ReadWirelessHartSettings.ICallback.OnJobEnd(bool isSuccessful, string message, WirelessHartSensorFeatures settings)
        {
            // The settings object from the job is handed over unchanged on success.
            if (isSuccessful)
                Callback?.OnReadWHSettingsSuccess(settings);
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadWirelessHartSettings.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadWHSettingsSuccess(WirelessHartSensorFeatures settings);
            void OnReadWHSettingsFail();
        }
    }
}
