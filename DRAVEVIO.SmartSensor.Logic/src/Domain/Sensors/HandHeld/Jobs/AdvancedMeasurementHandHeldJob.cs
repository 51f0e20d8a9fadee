/*
 * Runs one handheld inspection measurement. After BeginAsync succeeds it builds a request, reads
 * the measurements, maps them into the result, packs the raw data set as BSON into a raw data
 * request, and then calls EndAsync. State, temperature and battery readings are forwarded to the
 * callback as they arrive, and OnEnd passes the collected Result to the callback. GoNextState sets
 * a flag on the same request object that was handed to ReadMeasurementsAsync, so _request and
 * _result are shared between the run and these handlers.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AdvancedMeasurement;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    public class AdvancedMeasurementHandHeldJob : SdkJobHandHeldBase<Parameter, ICallback>, ISdkJob
    {
        #region Fields

        private readonly MeasurementsMapperHandheld _measurementsMapper;
        private readonly RawDataFactoryBase _rawDataFactory;

        /// <summary>
        /// Holds MeasurementData and RawDataRequest only when the read returned measurements.
        /// </summary>
        private Result _result;
        /// <summary>
        /// Null until ExecuteJobAsync reaches the read step.
        /// </summary>
        private HandHeldMeasurementRequest _request;

        #endregion Fields

        #region Constructors

        public AdvancedMeasurementHandHeldJob(ILocalization localization,
                                              IPopupManager popup,
                                              MeasurementsMapperHandheld measurementsMapper,
                                              RawDataFactoryBase rawDataFactory)
                                              : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _rawDataFactory = rawDataFactory;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Precondition: a run must already have created _request, otherwise this throws
        /// NullReferenceException.
        /// </summary>
        public void GoNextState()
        {
            _request.IsNextStateRequested = true;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A new Result on each run keeps an earlier run's data out of the OnEnd report.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                _request = new HandHeldMeasurementRequest
                {
                    Type = HandHeldMeasurementRequestType.INSPECTION,
                    EnableContinuousTemperatureMeasurement = false
                };
                var measurements = await ReadMeasurementsAsync(_request);
                // A null read skips mapping and EndAsync, and this method reports nothing further.
                if (measurements != null)
                {
                    // Mapping uses the asset from the base class's Parameter property, not from
                    // the parameter argument.
                    _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
                    _result.RawDataRequest = BuildRawDataRequest(measurements.RawData);
                    await EndAsync();
                }
            }
        }

        public override void OnStateRead(HandHeldSensorState state)
        {
            Callback?.OnStateRead(state);
        }

        public override void OnTemperatureRead(ObjectTemperature temperature)
        {
            Callback?.OnTemperatureRead(temperature);
        }

        public override void OnBatteryPercentageRead(byte batteryPercentage)
        {
            Callback?.OnBatteryPercentageRead(batteryPercentage);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Serializes the raw data set to BSON in memory with Json.NET's default serializer. It
        /// then hands those bytes, the asset, and a parameters model that asks only for the
        /// handheld data type to the raw data factory. The bytes are copied out with ToArray while
        /// the stream and writer are still open.
        /// </summary>
        private TimeBasedKPIRequest BuildRawDataRequest(HandHeldRawDataSetResponse rawData)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (var writer = new BsonDataWriter(stream))
                {
                    var serializer = JsonSerializer.CreateDefault();
                    serializer.Serialize(writer, rawData);
                    return _rawDataFactory.BuildRawDataValueRequest(Parameter.Asset, stream.ToArray(), BuildRawDataParametersRequestModel());
                }
            }
        }

        private RawDataCollectionRequestsModel BuildRawDataParametersRequestModel()
        {
            // Only the handheld raw data set is requested.
            return new RawDataCollectionRequestsModel()
            {
                Requests = new Dictionary<RawDataRequestType, RawDataCollectionParametersModel>()
                {
                    {
                        RawDataRequestType.Handheld,
                        new RawDataCollectionParametersModel()
                    },
                }
            };
        }

        #endregion Methods
    }
}
