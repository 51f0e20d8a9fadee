/*
 * Opens a session, authenticates, maps the job's request parameters into an SDK request and reads
 * raw data, reporting progress to the callback in whole percent. Error and connection hooks record
 * why a run failed: _connectionError for a disconnect, a failed connection or a timeout, and
 * _status for a sensor already busy with another on-demand collection. OnEnd maps the returned
 * request parameters back, copies Results from the job's parameter and has the raw data factory
 * build the result. That build uses the success flag, the connection flag, the bytes and the
 * status.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class RetrieveRawDataCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly RawDataFactoryBase _rawDataFactory;
        private readonly RawDataRequestMapperCoMo _rawDataRequestMapper;
        private CoMoRawData _result;
        /// <summary>
        /// Raised by any of the three connection hooks and never cleared within this class.
        /// </summary>
        private bool _connectionError;
        /// <summary>
        /// Starts at 0, so a computed 0% is never sent.
        /// </summary>
        private int _lastProgress;
        private OnDemandCollectionStatus _status;

        public RetrieveRawDataCoMoPumpJob(ILocalization localization, IPopupManager popup, RawDataFactoryBase rawDataFactory,
            RawDataRequestMapperCoMo rawDataRequestMapper) : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
            _rawDataRequestMapper = rawDataRequestMapper;
            // Stays InternalError unless the sensor reports that another on-demand collection is already
            // running.
            _status = OnDemandCollectionStatus.InternalError;
        }

        #region ISdkJob implementation

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSessionStarted = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (!isSessionStarted) return;

            var authSuccessful = await AuthenticateAsync();
            if (!authSuccessful) return;

            var request = _rawDataRequestMapper.Map(parameter.RequestParameters);
            _result = await ReadRawDataAsync(request);
            // With no raw data, the run stops before EndAsync(true), and OnEnd gets a null
            // _result.
            if (_result == null)return; 
            await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        /// <summary>
        /// An async void override. For invalid request parameters, it shows a localized message and
        /// ends the job as failed itself, without passing the error to the base handler.
        /// </summary>
        public override async void OnError(CoMoError error)
        {
            if (error.Type == CoMoErrorType.InvalidRequestParameters)
            {
                await ShowMessageAsync(Localization.GetString("Text_Error"),
                    Localization.GetString("Error_InvalidRequestParameters"));
                await EndAsync(false);
            }
            else if ((error.Type == CoMoErrorType.CommandError) &&
                     (error.CommandErrorCode == CoMoErrorCode.AnotherActionAlreadyPerformed))
            {
                // Recorded before base handling so that OnEnd passes the busy status to the raw
                // data factory.
                _status = OnDemandCollectionStatus.AnotherOnDemandRawDataCollectionActiveOnSensor;
                base.OnError(error);
            }
            else
            {
                base.OnError(error);
            }
        }

        public override void OnRawDataProgress(int current, int total)
        {
            // Example: current 37 of total 120 gives 0.3083 × 100 = 30.83, which is truncated to
            // 30. A later call that also yields 30 is skipped.
            var progress = (int) (((double) current / total) * 100);
            if (progress == _lastProgress) return;

            Callback?.OnReadRawDataProgress(progress);
            _lastProgress = progress;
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
            // _result can be null when the run failed before data was read. The mapped model is
            // used only after the null check below.
            var rawDataRequestModel = _rawDataRequestMapper.Map(_result?.RequestParameters);

            if(rawDataRequestModel != null)
                rawDataRequestModel.Results = Parameter.RequestParameters?.Results;

            var rawData = _rawDataFactory.BuildRawDataResult(Parameter.Asset, isSuccessful, _connectionError,
                _result?.Bytes, rawDataRequestModel, _status);

            // If the factory returns null, the callback receives a null Result.
            Callback?.OnJobEnd(isSuccessful, message,
                    rawData == null ? null : new Result {RawDataStatus = rawData.RawDataStatus, RawDataValue = rawData.RawDataValue});
        }

        #endregion
    }
}
