/*
 * Begins the session on the sensor's device, authenticates, then issues the read command with
 * itself as listener and ends the job as successful only when data came back. Progress events
 * become whole percentages sent once each, and any disconnect, failed connection or timeout sets a
 * flag. The end hook hands that flag, the data and the request parameters to the raw-data factory,
 * whose status and value form the callback's result.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Reads the sensor's time series (three axes when its settings enable them) as the raw data;
    /// the sensor takes no request parameters, so the caller's are reported with the data.
    /// </summary>
    public class RetrieveRawDataEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob, IReadRawDataListener
    {
        private readonly RawDataFactoryBase _rawDataFactory;

        /// <summary>
        /// Stays null when the read command returns nothing, and OnEnd then passes null data to the
        /// factory.
        /// </summary>
        private EdwinRawData _result;
        /// <summary>
        /// Set by every connection failure path below and never cleared, so a later OnEnd sees it.
        /// </summary>
        private bool _connectionError;
        /// <summary>
        /// Starts at 0, so a first event that rounds to 0 percent is not reported.
        /// </summary>
        private int _lastProgress;

        public RetrieveRawDataEdwinJob(ILocalization localization, IPopupManager popup, RawDataFactoryBase rawDataFactory)
            : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID)
                && await AuthenticateAsync())
            {
                _result = await ExecuteCommandAsync(EdwinCommands.Instance.ReadRawData, ReadingRawDataEvent, this, null);
                // Without data the job is not ended as successful here.
                if (_result?.Data != null)
                    await EndAsync(true);
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        public void OnRawDataProgress(int received, int total)
        {
            // Integer percent, reported once per step.
            var percent = (int)((double)received / total * 100);
            // Example: 1023 of 2048 gives 49.95, truncated to 49; 1024 gives 50, so only
            // whole-percent changes reach the callback.
            if (percent == _lastProgress)
                return;
            Callback?.OnReadRawDataProgress(percent);
            _lastProgress = percent;
        }

        /// <summary>
        /// No work here; the data reaches the job as the read command's return value.
        /// </summary>
        public void OnRawDataEnd(EdwinRawData rawData)
        {
        }

        public override void OnDeviceDisconnected(Device device)
        {
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The caller's request parameters go back with the data; InternalError is the
            // on-demand status handed to the factory.
            var rawDataResult = _rawDataFactory.BuildRawDataResult(Parameter.Asset, isSuccessful, _connectionError, _result?.Data,
                Parameter.RequestParameters, OnDemandCollectionStatus.InternalError);
            Callback?.OnJobEnd(isSuccessful, message, new Result
            {
                RawDataStatus = rawDataResult.RawDataStatus,
                RawDataValue = rawDataResult.RawDataValue
            });
        }
    }
}
