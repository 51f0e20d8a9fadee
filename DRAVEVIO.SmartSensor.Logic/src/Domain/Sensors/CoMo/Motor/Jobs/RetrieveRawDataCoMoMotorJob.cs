/*
 * Retrieves raw measurement data from a CoMo motor sensor on demand. After connecting and
 * authenticating, the caller's request parameters are mapped to an SDK request, and the returned
 * raw data is kept in _result. SDK delegate overrides record what happens along the way:
 * connection losses set _connectionError, and a data-not-available encoding error sets _status to
 * NoMeasurement. Read progress is passed on as whole percentages. OnEnd combines this state with
 * the read bytes into a result through the raw data factory.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class RetrieveRawDataCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly RawDataFactoryBase _rawDataFactory;
        private readonly RawDataRequestMapperCoMo _rawDataRequestMapper;
        /// <summary>
        /// Holds the raw data read from the sensor and stays null when the read fails. In that case
        /// OnEnd passes on null bytes and null request parameters.
        /// </summary>
        private CoMoRawData _result;
        /// <summary>
        /// Set by the disconnect, connection-failure and timeout overrides, then handed to the raw
        /// data factory in OnEnd.
        /// </summary>
        private bool _connectionError;
        /// <summary>
        /// Last percentage sent to the callback; it starts at 0.
        /// </summary>
        private int _lastProgress;
        private OnDemandCollectionStatus _status;

        public RetrieveRawDataCoMoMotorJob(ILocalization localization, IPopupManager popup, RawDataFactoryBase rawDataFactory,
            RawDataRequestMapperCoMo rawDataRequestMapper) : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
            _rawDataRequestMapper = rawDataRequestMapper;

            // Stays InternalError unless the sensor reports that no data is available.
            _status = OnDemandCollectionStatus.InternalError;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            CoMoRawDataRequest request = _rawDataRequestMapper.Map(parameter.RequestParameters);
            _result = await ReadRawDataAsync(request);

            // Only a non-null read leads to a successful EndAsync.
            if (_result != null)
            {
                await EndAsync(true, null, false);
            }
        }

        #region Delegates

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        public override async void OnError(CoMoError error)
        {
            // For an out-of-configuration error the user is shown the invalid-request-parameters
            // message and the job then ends as failed. The base error handling is not run in this
            // case.
            if (error.Type == CoMoErrorType.OutOfConfiguration)
            {
                await ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_InvalidRequestParameters"));
                await EndAsync(false);
            }
            else if (error.Type == CoMoErrorType.EncodingError && error.CommandErrorCode == CoMoErrorCode.DataNotAvailable)
            {
                // Records NoMeasurement before the base handling, so the result built in OnEnd can
                // tell "no data" apart from other failures.
                _status = OnDemandCollectionStatus.NoMeasurement;
                base.OnError(error);
            }
            else
            {
                base.OnError(error);
            }
        }

        public override void OnRawDataProgress(int current, int total)
        {
            // Converts progress to a whole percentage by truncating: 37 of 200 gives 18.5, which
            // is reported as 18.
            int currentProgress = (int) (((double) current / total) * 100);
            // Only changed percentages reach the callback, so many chunks within one percent
            // produce a single report. Because _lastProgress starts at 0, a first value of 0 is
            // not reported.
            if (currentProgress != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(currentProgress);
                _lastProgress = currentProgress;
            }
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
            // Rebuilds the request model from the request parameters carried in the raw data. It
            // then copies Results from the caller's original parameters onto that model.
            RawDataCollectionRequestsModel requestParameterModel = _rawDataRequestMapper.Map(_result?.RequestParameters);
            if (requestParameterModel != null)
            {
                requestParameterModel.Results = Parameter.RequestParameters?.Results;
            }

            // The factory combines success, the connection-error flag, the bytes and _status. If
            // the factory returns null, the callback receives a null Result.
            RawDataResult result = _rawDataFactory.BuildRawDataResult(Parameter.Asset, isSuccessful, _connectionError,
                _result?.Bytes, requestParameterModel,_status);
            Callback?.OnJobEnd(isSuccessful, message, result == null ? null : new Result
            {
                RawDataStatus = result.RawDataStatus,
                RawDataValue = result.RawDataValue
            });
        }

        #endregion
    }
} 
