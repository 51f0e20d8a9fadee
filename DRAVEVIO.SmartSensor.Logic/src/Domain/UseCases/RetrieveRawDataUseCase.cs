/*
 * Shows the raw data popup, runs the sensor job through the base class, and on success posts the
 * raw data and the status feature before reporting one final result. The popup's close handler,
 * OnFail and OnJobEnd all finish through End, which the _ended flag makes one-shot, so whichever
 * comes first decides Success, Fail or Cancelled and later paths report nothing. Status and
 * progress from the job go straight into the popup text.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob;
using JobResult = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.Result;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Requests raw data from the sensor behind the raw data popup (which shows the progress and can
    /// cancel it), then posts the raw data and the request status feature to the cloud.
    /// </summary>
    public class RetrieveRawDataUseCase : SdkBaseUseCase<IJob, RetrieveRawDataUseCase.Parameter, RetrieveRawDataUseCase.ICallback>,
        Sensors.Contracts.Jobs.RetrieveRawData.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly PostRawDataUseCase _postRawDataUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private IRawDataPopup _rawDataPopup;
        /// <summary>
        /// Reset to false on each run and set by End, which also tells the popup close handler
        /// whether End or the user closed the popup.
        /// </summary>
        private bool _ended;

        public RetrieveRawDataUseCase(PostRawDataUseCase postRawDataUseCase, AddFeatureUseCase addFeatureUseCase)
        {
            _postRawDataUseCase = postRawDataUseCase;
            _addFeatureUseCase = addFeatureUseCase;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            _ended = false;
            _rawDataPopup = await Popup.ShowRetrieveRawDataPopupAsync(result =>
            {
                // End sets _ended before it closes the popup, so a close caused by End lands here
                // with _ended true and neither stops the job nor reports a cancel.
                if (!_ended)
                {
                    // The job is stopped before the caller hears Cancelled.
                    Stop();
                    End(Result.Cancelled);
                }
            });
            // The popup is awaited before the job starts, so _rawDataPopup is already set when the
            // first status or progress arrives.
            await ExecuteSdkJobAsync();
        }

        protected override async void OnFail(string error)
        {
            // End runs first, so the popup is closed and Fail reported before the error is shown;
            // after an earlier cancel, End returns at once and only the message can still appear.
            End(Result.Fail);
            // Without a job for the sensor the base has told the user already.
            if (Parameters?.ShowPopups == true && SdkJob != null)
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error ?? Localization.GetString("Error_Common"));
        }

        void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnStatusChanged(string status) => _rawDataPopup?.SetRawDataStatus(status);

        /// <summary>
        /// The percentage replaces the status text, e.g. 42 is shown as "42 %".
        /// </summary>
        void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnReadRawDataProgress(int percentage) => _rawDataPopup?.SetRawDataStatus($"{percentage} %");

        async void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnJobEnd(bool isSuccessful, string message, JobResult result)
        {
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            // Each part is posted only if the job returned it, and both posts are awaited in order
            // before the result is reported.
            if (result?.RawDataValue != null)
                await _postRawDataUseCase.ExecuteAsync(new PostRawDataUseCase.Parameter { Asset = Parameters.Asset, RawDataRequest = result.RawDataValue });
            // The status feature is added to the asset, so it is skipped when there is none.
            if (result?.RawDataStatus != null && Parameters.Asset != null)
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, FeatureRequest = result.RawDataStatus }, this);
            // Success does not depend on the posts: the PostRawDataUseCase result is not read and
            // the add feature callbacks below do nothing.
            End(Result.Success);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
        }

        private void End(Result result)
        {
            // Only the first call has effect; later calls from the close handler, a fail or a late
            // job end return here.
            if (_ended) return;
            _ended = true;
            _rawDataPopup?.CloseRawDataPopup();
            Callback?.OnRetrieveRawDataEnd(result);
        }

        public enum Result
        {
            Success,
            Fail,
            Cancelled
        }

        public class Parameter : Sensors.Contracts.Jobs.RetrieveRawData.Parameter
        {
        }

        public interface ICallback
        {
            void OnRetrieveRawDataEnd(Result result);
        }
    }
}
