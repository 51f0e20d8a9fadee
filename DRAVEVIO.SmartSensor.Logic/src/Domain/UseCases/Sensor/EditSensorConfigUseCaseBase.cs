/*
 * Base class for editing a sensor's configuration. It reads the configuration from the sensor,
 * lets a subclass adjust it, shows an edit popup supplied by the subclass, and writes the
 * configuration back only when the user confirms and the data was marked modified. A Flow drives
 * the four steps, and the read and write use cases report back through the callback interfaces
 * this class implements. Subclasses supply the popup and the success handling, and may add an
 * adjustment hook and choose whether the connection stays open after writing. Every failure,
 * including a cancel or an unchanged configuration, stops both nested use cases and reports
 * nothing to a caller.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Sensors.ConfigurationProfiles;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Autofac;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public abstract class EditSensorConfigUseCaseBase : IUseCase<EditSensorConfigUseCaseBase.Parameter>,
        ReadSensorConfigUseCase.ICallback, WriteSensorConfigUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;

        private SensorConfigData _sensorConfig;

        private Flow _flow;

        private Parameter _parameters;

        public EditSensorConfigUseCaseBase(ReadSensorConfigUseCase readSensorConfigUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase)
        {
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
        }

        public Task ExecuteAsync(Parameter parameters)
        {
            _parameters = parameters;

            _flow = Flow.CreateFlow
            (
                FlowTask.New(ReadConfigFromSensor),
                FlowTask.New(UpdateSensorConfigWrapper),
                FlowTask.New(ShowEditConfigPopup),
                FlowTask.New(WriteConfigToSensor)
            );
            _flow.Start(OnSuccess, OnFail);
            return Task.CompletedTask;
        }

        public void Stop()
        {
            _readSensorConfigUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
        }

        /// <summary>
        /// Hook that runs after the read and before the popup. It receives the freshly read
        /// configuration with IsModifiedFlag already cleared. The default does nothing.
        /// </summary>
        protected virtual void UpdateSensorConfig(SensorConfigData sensorConfig, AssetExtendedResponse asset)
        { }

        protected abstract Func<SensorConfigData, DialogClosedEventHandler, Task> GetEditConfigPopup();

        /// <summary>
        /// When true, the write leaves the sensor connection open. The default closes it.
        /// </summary>
        protected virtual bool KeepConnection { get => false; }

        protected abstract void DispatchSuccess(AssetExtendedResponse assetExtendedResponse);

        private void ReadConfigFromSensor()
        {
            // The connection stays open after reading (AutoConnectionClose false). The result
            // arrives in OnReadConfigSuccess, which stores the configuration and advances the
            // flow.
            _readSensorConfigUseCase.ExecuteAsync(
                new ReadSensorConfigUseCase.Parameter { Asset = _parameters.Asset, AutoConnectionClose = false }, this);
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(Result result)
        {
            _sensorConfig = result.SensorConfig;
            _flow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            // The failure message is dropped, since OnFail only stops the nested use cases.
            _flow.Fail(null);
        }

        void ReadSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        private void UpdateSensorConfigWrapper()
        {
            // Cleared so that only changes made from this point on count as modifications at the
            // popup step.
            _sensorConfig.IsModifiedFlag = false;
            UpdateSensorConfig(_sensorConfig, _parameters.Asset);
            _flow.Next();
        }

        private void ShowEditConfigPopup()
        {
            GetEditConfigPopup().Invoke(_sensorConfig, (result) =>
            {
                // Cancel, or Confirm with nothing modified, fails the flow, so an unchanged
                // configuration is never written to the sensor.
                if (result == DialogResult.Confirm && _sensorConfig.IsModifiedFlag)
                    _flow.Next();
                else
                    _flow.Fail(null);
            });
        }

        private void WriteConfigToSensor()
        {
            _writeSensorConfigUseCase.ExecuteAsync(
                new WriteSensorConfigUseCase.Parameter { Asset = _parameters.Asset, SensorConfig = _sensorConfig, AutoConnectionClose = !KeepConnection }, this);
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(SensorFeatureRequest configFeature)
        {
            _flow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            _flow.Fail(null);
        }

        void WriteSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        private void OnSuccess()
        {
            // The asset is marked as no longer communicating, and its measurement status is
            // rebuilt from that state before the subclass receives it.
            _parameters.Asset.IsCommunicating = false;
            _parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(_parameters.Asset);

            DispatchSuccess(_parameters.Asset);
        }

        private void OnFail(object obj)
        {
            Stop();
        }
    }
}
