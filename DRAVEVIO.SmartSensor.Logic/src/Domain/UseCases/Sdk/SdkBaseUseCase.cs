using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Sync;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    /// <summary>
    /// Runs the sensor job registered for the sensor's type key, with this use case as the job's
    /// callback. A missing job means the sensor does not support the feature.
    /// </summary>
    public abstract class SdkBaseUseCase<TJob, TParameter, TCallback> : IUseCase<TParameter, TCallback>, ISdkJobCallback
        where TJob : class
        where TParameter : SdkJobParameterBase
    {
        protected TParameter Parameters { get; private set; }

        protected TCallback Callback { get; private set; }

        protected TJob SdkJob { get; private set; }

        protected ILocalization Localization { get; } = DependencyManager.Resolve<ILocalization>();

        protected IPopupManager Popup { get; } = DependencyManager.Resolve<IPopupManager>();

        protected abstract Task ExecuteUseCaseAsync();

        protected abstract void OnFail(string error);

        public virtual async Task ExecuteAsync(TParameter parameter, TCallback callback = default)
        {
            Parameters = parameter;
            Callback = callback;
            var key = parameter?.SensorInfo?.SensorTypeKey;
            if (key == null || !IsSupported(key))
            {
                var message = Localization.GetString("Text_FeatureNotSupported");
                if (parameter?.ShowPopups != false)
                    await Popup.ShowMessageAsync(message);
                OnFail(message);
                return;
            }

            SdkJob = DependencyManager.ResolveKeyed<TJob>(key);
            try
            {
                await ExecuteUseCaseAsync();
            }
            catch (Exception ex)
            {
                OnFail(ex.Message);
            }
        }

        public bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return sensorTypeKey != null && DependencyManager.IsSupported<TJob>(sensorTypeKey);
        }

        /// <summary>
        /// The job's ExecuteAsync takes the job's own parameter and callback types, which this base
        /// cannot name, so it is called through the job's ISdkJob&lt;,&gt; interface.
        /// </summary>
        protected Task ExecuteSdkJobAsync()
        {
            var contract = typeof(TJob).GetInterfaces().Append(typeof(TJob))
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISdkJob<,>));
            return (Task)contract.GetMethod(nameof(ISdkJob<SdkJobParameterBase, ISdkJobCallback>.ExecuteAsync))
                .Invoke(SdkJob, new object[] { Parameters, this });
        }

        public void Stop()
        {
            StopUseCase();
        }

        protected virtual void StopUseCase()
        {
            if (SdkJob != null)
                _ = (Task)SdkJob.GetType().GetMethod(nameof(ISdkJob<SdkJobParameterBase, ISdkJobCallback>.CancelAsync)).Invoke(SdkJob, null);
        }

        /// <summary>
        /// Asks for the sensor's passkey and runs the use case again with it; a cancelled popup fails
        /// the use case.
        /// </summary>
        protected virtual void OnAuthError()
        {
            var sensorInfo = Parameters.SensorInfo;
            var passwordInformation = DependencyManager.ResolveKeyed<ISensorUtils>(sensorInfo.SensorTypeKey)?.GetPasswordInformation();
            _ = Popup.ShowEnterPasswordPopupAsync(passwordInformation, async (result, password) =>
            {
                if (result == DialogResult.Confirm && !string.IsNullOrEmpty(password))
                {
                    sensorInfo.AuthenticationPassKey = password;
                    await ExecuteUseCaseAsync();
                }
                else
                {
                    OnFail(Localization.GetString("Text_AuthenticationFailed"));
                }
            });
        }

        /// <summary>
        /// Keeps the generated authentication ID on the sensor and queues it for the cloud.
        /// </summary>
        protected virtual void OnAidGenerated(string aid)
        {
            var sensorInfo = Parameters.SensorInfo;
            sensorInfo.AuthenticationID = aid;
            DependencyManager.Resolve<ChangeLogQueue>().Add(ChangeLogTaskId.UpdateAID, sensorInfo.DeviceID);
        }

        void ISdkJobCallback.OnAuthError() => OnAuthError();

        void ISdkJobCallback.OnAidGenerated(string aid) => OnAidGenerated(aid);
    }
}
