/*
 * Shows the calibration popup, which fills a fresh SensorCalibratedData with the measured current,
 * then runs the sensor job through the base with that current in the parameters. On success the
 * calibrated data returned by the sensor is posted to the asset as a feature request before
 * success is reported; a job failure or a declined popup reports failure. With popups enabled, the
 * progress shown after confirm is hidden again on success and by OnFail.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Asks for the measured current, writes the calibration computed from it to the sensor and
    /// posts the calibrated data as sensor features.
    /// </summary>
    public class WriteSensorCalibratedDataUseCase : SdkBaseUseCase<IJob, WriteSensorCalibratedDataUseCase.Parameter, WriteSensorCalibratedDataUseCase.ICallback>,
        Sensors.Contracts.Jobs.WriteCalibratedData.ICallback, AddFeatureUseCase.ICallback
    {
        /// <summary>
        /// The smallest measured current (A) the calibration accepts.
        /// </summary>
        private const float MinCurrent = 0.1f;

        private readonly AddFeatureUseCase _addFeatureUseCase;

        public WriteSensorCalibratedDataUseCase(AddFeatureUseCase addFeatureUseCase)
        {
            _addFeatureUseCase = addFeatureUseCase;
        }

        protected override Task ExecuteUseCaseAsync()
        {
            // A new object per run; the popup writes the user's input into it and only
            // MeasuredCurrent is read back.
            var calibratedData = new SensorCalibratedData();
            // MinCurrent, 0.1 A, is handed to the popup as the lowest accepted current.
            return Popup.ShowSensorCalibratedDataPopupAsync(calibratedData, MinCurrent, async result =>
            {
                // Closing the popup without confirming counts as a failure for the caller.
                if (result != DialogResult.Confirm)
                {
                    Callback?.OnWriteCalibratedDataFail();
                    return;
                }

                // The job reads the current from Parameters, so it must be set before
                // ExecuteSdkJobAsync.
                Parameters.MeasuredCurrent = calibratedData.MeasuredCurrent;
                if (Parameters.ShowPopups) await Popup.ShowProgressAsync();
                await ExecuteSdkJobAsync();
            });
        }

        protected override async void OnFail(string error)
        {
            // Without a job for the sensor the base has told the user already.
            if (Parameters?.ShowPopups == true && SdkJob != null)
            {
                await Popup.HideProgressAsync();
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error ?? Localization.GetString("Error_Common"));
            }
            // The caller hears the failure whether or not a message was shown, after the message
            // call returns.
            Callback?.OnWriteCalibratedDataFail();
        }

        void Sensors.Contracts.Jobs.WriteCalibratedData.ICallback.OnStatusChanged(string status) => Callback?.OnCommandProgress(status);

        async void Sensors.Contracts.Jobs.WriteCalibratedData.ICallback.OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData)
        {
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            // The returned data itself becomes the feature list, keyed by the asset's device id
            // and sensor type; without an asset or data nothing is posted, yet success is still
            // reported below.
            if (Parameters.Asset != null && calibratedData != null)
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = new SensorFeatureRequest { SensorIdentifier = Parameters.Asset.DeviceID, SensorTypeId = (int)Parameters.Asset.SensorType, Features = calibratedData }
                }, this);
            // Hidden only after the post has been awaited; the add feature callbacks are empty, so
            // the post's outcome does not change the success report.
            if (Parameters.ShowPopups) await Popup.HideProgressAsync();
            Callback?.OnWriteCalibratedDataSuccess();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteCalibratedData.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteCalibratedDataSuccess();

            void OnWriteCalibratedDataFail();

            void OnCommandProgress(string newStatus);
        }
    }
}
