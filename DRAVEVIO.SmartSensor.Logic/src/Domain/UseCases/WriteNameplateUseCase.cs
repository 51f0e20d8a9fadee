/*
 * Writes nameplate data to a sensor through its SDK job. It forwards the job's outcome to the
 * caller's callback: the sensor identifier on success, the message on failure, and any asset the
 * job creates.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using System.Threading.Tasks;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteNameplateUseCase : Sdk.SdkBaseUseCase<IJob, WriteNameplateUseCase.Parameter, WriteNameplateUseCase.ICallback>, Sensors.Contracts.Jobs.WriteNameplate.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnWriteNameplateFail(error);
        }

        /// <summary>
        /// Resolves the job registered for this sensor type and asks it; if no job is resolved, the
        /// result is false.
        /// </summary>
        public bool IsAddAssetRequestSupported(SensorTypeKey sensorTypeKey)
        {
            var job = DependencyManager.ResolveKeyed<IJob>(sensorTypeKey);
            return job?.IsAddAssetRequestSupported() ?? false;
        }

        /// <summary>
        /// On success the caller receives the sensorIdentifier from the job; on failure it receives
        /// only the message.
        /// </summary>
        void Sensors.Contracts.Jobs.WriteNameplate.ICallback.OnJobEnd(bool isSuccessful, string message, string sensorIdentifier)
        {
            if (isSuccessful)
                Callback?.OnWriteNameplateSuccess(sensorIdentifier);
            else
                Callback?.OnWriteNameplateFail(message);
        }

        /// <summary>
        /// Passes on an asset the job reports as created, separately from the final outcome.
        /// </summary>
        void Sensors.Contracts.Jobs.WriteNameplate.ICallback.OnAssetCreated(AssetExtendedResponse asset)
        {
            Callback?.OnWriteNameplateAssetCreated(asset);
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteNameplate.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteNameplateSuccess(string sensorIdentifier);
            void OnWriteNameplateFail(string message);
            /// <summary>
            /// Has an empty default body, so implementers need not handle asset creation.
            /// </summary>
            void OnWriteNameplateAssetCreated(AssetExtendedResponse asset) { }
        }
    }
}
