/*
 * Runs the purge SDK job and, when ShowPopups is set, opens a progress popup that shows each
 * status the job reports. The job's end closes the progress and shows a success message, or an
 * error message if the job failed. A stopped job only closes the progress. The callback type is
 * object, so no caller callback is ever called.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Purge.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Runs the purge job, showing its status in the progress popup and its end as a message.
    /// </summary>
    public class PurgeUseCase : SdkBaseUseCase<IJob, PurgeUseCase.Parameter, object>, Sensors.Contracts.Jobs.Purge.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            // The progress opens before the job starts, so the status updates have a popup to
            // write into.
            if (Parameters.ShowPopups) await Popup.ShowProgressAsync();
            await ExecuteSdkJobAsync();
        }

        protected override async void OnFail(string error)
        {
            // The null-safe check means a failure without parameters shows nothing.
            if (Parameters?.ShowPopups == true)
            {
                await Popup.HideProgressAsync();
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error ?? Localization.GetString("Error_Common"));
            }
        }

        void Sensors.Contracts.Jobs.Purge.ICallback.OnStatusChanged(string status)
        {
            // Not awaited, because this callback returns void; each status replaces the progress
            // text.
            if (Parameters.ShowPopups) _ = Popup.ShowProgressAsync(status, false);
        }

        async void Sensors.Contracts.Jobs.Purge.ICallback.OnJobEnd(bool isSuccessful, bool isStopped, string message)
        {
            // A stopped job is not a failure. For example, isSuccessful false with isStopped true
            // falls through, hides the progress and shows no message.
            if (!isSuccessful && !isStopped)
            {
                OnFail(message);
                return;
            }

            if (!Parameters.ShowPopups) return;
            await Popup.HideProgressAsync();
            // Only a real success gets the message; a stop ends with the progress hidden.
            if (isSuccessful) await Popup.ShowSuccessMessageAndAutoHideAsync(Localization.GetString("Text_PurgeSuccess"));
        }

        public class Parameter : Sensors.Contracts.Jobs.Purge.Parameter
        {
        }
    }
}
