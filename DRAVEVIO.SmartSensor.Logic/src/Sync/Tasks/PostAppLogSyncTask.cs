/*
 * Uploads one app log report described by the change log's parameter. A parameter that isn't an
 * AppLogRequestBase ends the job as done. Otherwise the request copies the type, level and message
 * from it, adds device and build details, and can attach the zipped log file. It is then sent
 * through InvokeApiAsync.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class PostAppLogSyncTask : SyncTaskBase
    {
        private readonly IAppLogger _logger;
        private readonly ILocalization _localization;

        public PostAppLogSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, IAppLogger logger) : base(apiInvoker, connectivity)
        {
            _logger = logger;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddLogReport;

        protected override async Task ExecuteAsync()
        {
            // This also covers a null parameter, since the is-pattern fails on null.
            if (!(ChangeLog.Parameter is AppLogRequestBase logInfo))
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UploadLogReport");
            // The zipped file is read only when AttachLogFile is set. A null result from the
            // logger also leaves LogFile null.
            var zipBytes = logInfo.AttachLogFile ? await _logger.GetZippedLogFileContentAsync() : null;

            // The zip bytes are sent Base64-encoded with IsCompressed set to true, so a 3-byte zip
            // becomes a 4-character string.
            var request = new AppLogRequest
            {
                LogType = logInfo.LogType,
                LogLevel = logInfo.LogLevel,
                FeedbackMessage = logInfo.FeedbackMessage,
                LogFile = (zipBytes == null) ? null : new AppLogFileContent
                {
                    IsCompressed = true,
                    LogFileContent = Convert.ToBase64String(zipBytes)
                },
                OsVersion = DeviceParameterUtils.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                AppBuildType = Configuration.BuildConfiguration.ToString()
            };

            await InvokeApiAsync(jobName, AppLogApi.PostAppLog(request));
        }
    }
}
