/*
 * Downloads on-demand raw data from a CoMo generic sensor and reports progress and the final
 * raw-data result to the job callback. ExecuteJobAsync maps the caller's request parameters to an
 * SDK request, then connects, authenticates and reads the raw data. While the read runs, the SDK
 * callbacks update shared state: the last progress percentage, a connection-error flag and the
 * collection status. OnEnd combines that state with the read bytes through the raw-data factory
 * and hands the outcome to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using RetrieveRawDataJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class RetrieveRawDataCoMoGenericJob : SdkJobCoMoGenericBase<RetrieveRawDataJob.Parameter, RetrieveRawDataJob.ICallback>, RetrieveRawDataJob.ISdkJob
    {
        private readonly RawDataFactoryBase _rawDataFactory;
        private readonly RawDataRequestMapperCoMo _rawDataRequestMapper;

        /// <summary>
        /// Null until ReadRawDataAsync returns data; OnEnd copes with null through its ?. accesses.
        /// </summary>
        private CoMoRawData _result;
        /// <summary>
        /// Raised by a disconnection, a failed connection or a timeout, and passed to the factory
        /// in OnEnd.
        /// </summary>
        private bool _connectionError;
        /// <summary>
        /// Holds the last reported percentage and starts at 0, so a first progress value of 0% is
        /// not sent.
        /// </summary>
        private int _lastProgress;
        private OnDemandCollectionStatus _status;

        public RetrieveRawDataCoMoGenericJob(
            ILocalization localization,
            IPopupManager popup,
            RawDataFactoryBase rawDataFactory,
            RawDataRequestMapperCoMo rawDataRequestMapper)
            : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
            _rawDataRequestMapper = rawDataRequestMapper;
            // InternalError stays the status unless the sensor reports that no raw data exists.
            _status = OnDemandCollectionStatus.InternalError;
        }

        protected override async Task ExecuteJobAsync(RetrieveRawDataJob.Parameter parameter, RetrieveRawDataJob.ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID)
                && await AuthenticateAsync())
            {
                CoMoRawDataRequest request = _rawDataRequestMapper.Map(parameter.RequestParameters);

                _result = await ReadRawDataAsync(request);

                // EndAsync with success is called only when data came back.
                if (_result != null)
                {
                    await EndAsync(isSuccessful: true);
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

#pragma warning disable CS0618
        /// <summary>
        /// The override keeps the void signature, so it runs as async void; for parameter errors
        /// the message box is awaited before the job is ended as failed.
        /// </summary>
        public override async void OnError(CoMoError error)
        {
            // An invalid request shows a localized error and ends the job as failed here rather
            // than through the base handler.
            if (error.Type == CoMoErrorType.ParameterError)
            {
                await ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_InvalidRequestParameters"));
                await EndAsync(isSuccessful: false);
            }
            else if (error.Type == CoMoErrorType.PortError && error.CommandErrorCode == CoMoErrorCode.ErrorNoRawData)
            {
                // The status changes before base handling so that a later OnEnd reports
                // NoMeasurement instead of InternalError.
                _status = OnDemandCollectionStatus.NoMeasurement;
                base.OnError(error);
            }
            else
            {
                base.OnError(error);
            }
        }
#pragma warning restore CS0618

        public override void OnRawDataProgress(int current, int total)
        {
            // Example: current 37 of total 200 gives 18.5, truncated to 18.
            int percent = (int)((double)current / total * 100);

            // Chunks that land in the same percent are dropped, so the callback gets one call per
            // change of value.
            if (percent == _lastProgress)
            {
                return;
            }

            Callback?.OnReadRawDataProgress(percent);
            _lastProgress = percent;
        }

        public override void OnDeviceDisconnected(Connectivity.SDK.Core.Model.Device device)
        {
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Connectivity.SDK.Core.Model.Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The request parameters carried in the read data are mapped back to the app's model;
            // without data the mapper receives null.
            var requestParameters = _rawDataRequestMapper.Map(_result?.RequestParameters);
            if (requestParameters != null)
            {
                // Results are taken from the caller's original request parameters, not from the
                // data the sensor returned.
                requestParameters.Results = Parameter.RequestParameters?.Results;
            }

            var rawDataResult = _rawDataFactory.BuildRawDataResult(Parameter.Asset, isSuccessful, _connectionError, _result?.Bytes, requestParameters, _status);

            // When the factory returns null, the callback gets a null Result together with the
            // success flag and message.
            Callback?.OnJobEnd(isSuccessful, message, rawDataResult != null ?
                new Result
                {
                    RawDataStatus = rawDataResult.RawDataStatus,
                    RawDataValue = rawDataResult.RawDataValue
                } : null);
        }
    }
}
