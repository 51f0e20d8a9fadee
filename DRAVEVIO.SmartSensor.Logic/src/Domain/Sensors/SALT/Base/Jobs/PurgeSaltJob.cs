/*
 * Drives a purge on one SALT device. It begins, authenticates, then runs PurgeAsync with a
 * cancellation token, and ends successfully when the purge completes. Device progress arrives
 * through OnPurgeStatusChanged, which stores the latest status and turns the purge parts into a
 * localized amount in cubic centimeters. StopPurge cancels the token and, if nothing has ended the
 * job within 15 seconds, ends it as failed. OnEnd sets the end flag that StopPurge checks, then
 * reports whether the purge counts as stopped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using PurgeJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Purge;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class PurgeSaltJob : SdkJobSaltBase<PurgeJob.Parameter, PurgeJob.ICallback>, PurgeJob.ISdkJob
    {
        /// <summary>
        /// Volume represented by one purge step. The reported amount is the status's integer value
        /// times this, so a status whose value is 3 is shown as 6.
        /// </summary>
        private const int PurgePartSizeInCubicCentimeters = 2;
        /// <summary>
        /// Grace period StopPurge waits after cancelling before it forces a failed end.
        /// </summary>
        private const int StopTimeoutInSeconds = 15;

        private CancellationTokenSource _cts;
        private bool _stopRequested;
        private SALTPurgeStatus _status;
        private bool _isEnd;

        public PurgeSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        { }

        protected override async Task ExecuteJobAsync(PurgeJob.Parameter parameter, PurgeJob.ICallback callback = null)
        {
            // All run state is reset on each execution, so a stop or status from an earlier run
            // does not leak into this one.
            _stopRequested = false;
            _status = SALTPurgeStatus.Started;
            _isEnd = false;
            // A new source is created on each run, so an earlier cancellation does not carry over.
            // StopPurge uses this field, which means a prior ExecuteJobAsync call must have
            // created it.
            _cts = new CancellationTokenSource();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await PurgeAsync(_cts.Token))
                        await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// Async void, so the caller returns at the first await and cannot observe the delayed
        /// forced end.
        /// </summary>
        public async void StopPurge()
        {
            _stopRequested = true;

            _cts.Cancel();

            await Task.Delay(TimeSpan.FromSeconds(StopTimeoutInSeconds));

            // Ends the job only if OnEnd has not already run during the wait, so the job is not
            // ended twice.
            if (!_isEnd)
                await EndAsync(false);
        }

        public override void OnPurgeStatusChanged(SALTPurgeStatus status)
        {
            _status = status;

            // This range check relies on Part_1 through Part_3 being consecutive in the enum.
            // Other statuses, such as Started or Stopped, only update _status.
            if (status <= SALTPurgeStatus.Part_3 && status >= SALTPurgeStatus.Part_1)
            {
                var purgeProgressLocalizationKey = Localization.GetString("Purge_ProgressStatus");
                var message = string.Format(purgeProgressLocalizationKey, $"{(int)status * PurgePartSizeInCubicCentimeters}");
                Callback?.OnStatusChanged(message);
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            _isEnd = true;
            // A purge counts as stopped if a stop was requested, if the device reported Stopped,
            // or if the status never moved past its initial Started value.
            var isPurgeStopped = _stopRequested || _status == SALTPurgeStatus.Stopped || _status == SALTPurgeStatus.Started;
            Callback?.OnJobEnd(isSuccessful, isPurgeStopped, message);
        }

        protected override void OnConnectionTimeout()
        {
            // Discarded task: the timeout ends the job as failed with a localized message without
            // waiting for the end to finish.
            _ = EndAsync(false, Localization.GetString("Purge_ConnectionTimeout"));
        }
    }
}
