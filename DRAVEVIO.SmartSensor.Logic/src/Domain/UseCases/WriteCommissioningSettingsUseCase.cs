/*
 * Writes commissioning settings to a sensor and, when an asset is present, records the outcome as
 * a sensor feature on that asset. ExecuteUseCaseAsync builds a two-step Flow and returns a
 * completed task at once. Each step ends in a callback that calls _flow.Next or _flow.Fail, and
 * the flow then calls OnSuccess or the object overload of OnFail. The feature request produced by
 * the job step is kept in _featureRequest, which both the posting step and the success result use.
 * IsSupportedAsync lets callers check support for a sensor type and firmware before running.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteCommissioningSettingsUseCase : SdkBaseUseCase<IJob, WriteCommissioningSettingsUseCase.Parameter, WriteCommissioningSettingsUseCase.ICallback>, Sensors.Contracts.Jobs.WriteCommissioningSettings.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryBase _featureFactoryBase;
        
        /// <summary>
        /// Created on each run; the job and add-feature callbacks advance or fail it, so they rely
        /// on a run having started.
        /// </summary>
        private Flow _flow;
        private SensorFeatureRequest _featureRequest;
        
        public WriteCommissioningSettingsUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactoryBase)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactoryBase = featureFactoryBase;
        }
        
        /// <summary>
        /// The posting step is skipped when IsPostSensorFeatureRequired returns false, for example
        /// when there is no asset.
        /// </summary>
        protected override Task ExecuteUseCaseAsync()
        {
            _flow = Flow.CreateFlow(new[]
            {
                FlowTask.New(ExecuteJob),
                FlowTask.New(PostSensorFeature).ExecuteIf(IsPostSensorFeatureRequired)
            });
            
            _flow.Start(OnSuccess, OnFail);
            
            // The work continues through callbacks after this returns.
            return Task.FromResult(true);
        }

        private async void ExecuteJob()
        {
            await ExecuteSdkJobAsync();
        }

        void Sensors.Contracts.Jobs.WriteCommissioningSettings.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful)
            {
                // Prefers the feature request from the job result. When the result or its request
                // is null, a commissioning feature is built from the asset with true. It is stored
                // before Next so the posting step can send it.
                _featureRequest = result?.FeatureRequest ?? _featureFactoryBase.BuildSetCommissioningSettingsFeature(Parameters.Asset, true);
                _flow.Next();
            }
            else
            {
                _flow.Fail(message);
            }
        }

        /// <summary>
        /// Base-class override that takes a string. Flow failures go to the object overload below,
        /// and both report through OnWriteCommissioningSettingsFail.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnWriteCommissioningSettingsFail(error);
        }
        
        private async void PostSensorFeature()
        {
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, FeatureRequest = _featureRequest }, this);
        }
        
        private bool IsPostSensorFeatureRequired()
        {
            return Parameters.Asset != null && _featureRequest != null; 
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _flow.Next();
        }
        
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // Passes the ApiError object itself; the object overload of OnFail turns it into text
            // with ToString.
            _flow.Fail(error);
        }

        private void OnSuccess()
        {
            // The result carries the request from the job step even when it was not posted.
            Callback?.OnWriteCommissioningSettingsSuccess(new Result { FeatureRequest = _featureRequest });
        }

        private void OnFail(object error)
        {
            Callback?.OnWriteCommissioningSettingsFail(error?.ToString());
        }
        
        /// <summary>
        /// Returns true only if the base check accepts the sensor type, the firmware has
        /// SetCommissioningSettings or WriteCalibrationSettingsCompleted, and the job resolved for
        /// that sensor type accepts the data source. Both feature lookups run before the base
        /// check.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion, Parameter.DataSource dataSource, bool isFeatureValueIgnored = false)
        {
            var isSetCommissioningSettingsSupported = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "SetCommissioningSettings");
            var isWriteCalibrationSettingsSupported = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "WriteCalibrationSettingsCompleted");
            var isSupported = IsSupported(sensorTypeKey) && (isSetCommissioningSettingsSupported || isWriteCalibrationSettingsSupported);

            if (isSupported)
            {
                var job = DependencyManager.ResolveKeyed<IJob>(sensorTypeKey);
                return await job.IsSupportedAsync(dataSource, isFeatureValueIgnored);
            }
            
            return false;
        }
        
        public class Parameter : Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteCommissioningSettingsSuccess(Result result);
            void OnWriteCommissioningSettingsFail(string error);
        }
    }
}
