/*
 * Runs the full CoMo read as one ordered flow of processor steps on the shared transporter.
 * Results are gathered into one response object, and progress is relayed to the listeners. Later
 * steps read what earlier steps stored, chiefly the firmware version. Subclasses supply the
 * nameplate, trend and on-demand trend processors. This processor also listens to its own trend
 * processor to forward trend progress as flow events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// The read sequence of CoMo Generic over the records of a profile device (motor, pump):
    /// firmware, battery mode, battery, nameplate, time, self-test, trend, trend on demand,
    /// battery matrix, in one response.
    /// </summary>
    internal abstract class ReadMeasurementsProcessorBase<TNameplateRequest, TNameplate, TTrend, TResponse> :
        CoMoProcessor<CoMoMeasurementsRequest, TResponse, IReadMeasurementsListener<TResponse>>, IReadTrendListener<TTrend>
        where TNameplate : CoMoNameplateBase, new()
        where TResponse : CoMoMeasurementsResponse<TNameplate, TTrend>, new()
    {
        /// <summary>
        /// Caps on-demand reading: that step is skipped once the regular trend read has returned
        /// this many records or more.
        /// </summary>
        private const int MaximumTrendCount = 4320;
        /// <summary>
        /// One response per instance, so a second ExecuteAsync on the same instance writes into the
        /// same object.
        /// </summary>
        private readonly TResponse _result = new TResponse();
        /// <summary>
        /// Stored so that the step delegates, which run only when their step runs, read this call's
        /// request.
        /// </summary>
        private CoMoMeasurementsRequest _request;

        protected ReadMeasurementsProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected abstract ReadNameplateProcessorBase<TNameplateRequest, TNameplate> NewNameplateProcessor();

        protected abstract ReadTrendProcessorBase<TTrend> NewTrendProcessor();

        protected abstract ReadTrendOnDemandProcessorBase<TTrend> NewTrendOnDemandProcessor();

        /// <summary>
        /// Returns default(TNameplateRequest) unless a subclass overrides it, for example null for
        /// a class type.
        /// </summary>
        protected virtual TNameplateRequest BuildNameplateRequest(string firmwareVersion) => default;

        protected override async Task<TResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            _request = request;
            // Created before the flow so that this processor can register as its listener.
            var trend = NewTrendProcessor();
            trend.RegisterListener(this);

            // Order matters: firmware comes first, because later steps read
            // _result.FirmwareVersion through lambdas evaluated only when they run. Battery mode,
            // battery, self-test, on-demand trend and battery matrix ignore all device errors.
            // Firmware, nameplate and time writing ignore none, and trend ignores only RetryLater.
            // Self-test runs only when requested, and on-demand trend only when requested and
            // fewer than 4320 trends were read. The InvokeAsync callback forwards each failing
            // step's key and exception to OnStepFail.
            await ProcessorFlow.Create(
                ProcessorTask.New<object, string, IReadFirmwareListener, CoMoError>(new ReadFirmwareProcessor(Transporter), "ReadFirmware")
                    .OnSuccess(result => _result.FirmwareVersion = result),
                ProcessorTask.New<string, CoMoBatteryMode?, IReadBatteryModeListener, CoMoError>(new ReadBatteryModeProcessor(Transporter), "ReadBatteryMode")
                    .SetParameter(() => _result.FirmwareVersion)
                    .IgnoreAllErrors()
                    .OnSuccess(result =>
                    {
                        // A null battery mode is not reported to listeners.
                        if (result != null)
                            Listeners.DispatchEvents(p => p.OnBatteryModeRead(result.Value));
                    }),
                ProcessorTask.New<object, float, IReadBatteryListener, CoMoError>(new ReadBatteryProcessor(Transporter), "ReadBattery")
                    .IgnoreAllErrors()
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent))
                    .OnSuccess(result =>
                    {
                        // The voltage stays 0 in the response when this step ends in an error.
                        _result.BatteryVoltage = result;
                        Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                    }),
                ProcessorTask.New<TNameplateRequest, TNameplate, IReadNameplateListener<TNameplate>, CoMoError>(NewNameplateProcessor(), "ReadNameplate")
                    .SetParameter(() => BuildNameplateRequest(_result.FirmwareVersion))
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingNameplateEvent))
                    .OnSuccess(result => _result.Nameplate = result),
                ProcessorTask.New<long, bool, IWriteTimeListener, CoMoError>(new WriteTimeProcessor(Transporter), "WriteTime")
                    .SetParameter(() => _request.CurrentUnixTimeMillis),
                ProcessorTask.New<CoMoSelfTestRequest, CoMoSelfTest, IReadSelfTestListener, CoMoError>(new ReadSelfTestProcessor(Transporter), "SelfTest")
                    .ExecuteIf(() => _request.IsSelfTestRequired)
                    .IgnoreAllErrors()
                    .SetParameter(() => new CoMoSelfTestRequest { NewTest = _request.IsNewSelfTest, FirmwareVersion = _result.FirmwareVersion })
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingSelfTestEvent))
                    .OnSuccess(result => Listeners.DispatchEvents(p => p.OnSelfTestComplete(result))),
                ProcessorTask.New<CoMoReadTrendRequest, List<TTrend>, IReadTrendListener<TTrend>, CoMoError>(trend, "ReadTrend")
                    .SetParameter(() => new CoMoReadTrendRequest { LastMeasurementTimestamp = _request.LastMeasurementUnixTimeSeconds, FirmwareVersion = _result.FirmwareVersion })
                    .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.RetryLater)
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent))
                    .OnSuccess(result => _result.Trends = result),
                ProcessorTask.New<object, TTrend, IReadTrendOnDemandListener<TTrend>, CoMoError>(NewTrendOnDemandProcessor(), "ReadTrendOnDemand")
                    .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < MaximumTrendCount))
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendOnDemandEvent))
                    .IgnoreAllErrors()
                    .OnSuccess(result =>
                    {
                        // Appends instead of replacing: with 3 trends already read, the response
                        // holds 4, and with none it holds just this one.
                        _result.Trends = (_result.Trends ?? Enumerable.Empty<TTrend>()).Concat(new[] { result });
                        // Completion is reported as true here and as false from the OnFail and
                        // OnError handlers, so listeners hear in every case. An ignored device
                        // error still yields false.
                        Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                    })
                    .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                    .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false))),
                ProcessorTask.New<string, CoMoBatteryMonitoringMatrix, IReadBatteryMatrixListener, CoMoError>(new ReadBatteryMatrixProcessor(Transporter), "ReadBatteryMatrix")
                    .SetParameter(() => _result.FirmwareVersion)
                    .IgnoreAllErrors()
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryMatrixConfigurationEvent))
                    .OnSuccess(result =>
                    {
                        // Stays null in the response when this step ends in an error.
                        _result.BatteryMatrixConfiguration = result;
                        Listeners.DispatchEvents(p => p.OnBatteryMatrixRead(result));
                    }))
                .InvokeAsync((key, ex) => Listeners.DispatchEvents(p => p.OnStepFail(key, ex)));

            // Any trend counts as new data, even a lone on-demand one.
            if (_result.Trends?.Any() == true)
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
            return _result;
        }

        private void DispatchState(FlowEventType eventType) => Listeners.DispatchEvents(p => p.OnEvent(eventType, null));

        /// <summary>
        /// Trend callbacks arrive here because this processor registered itself on the trend
        /// processor. They are forwarded as flow events, and the start event carries the expected
        /// count.
        /// </summary>
        void IReadTrendListener<TTrend>.OnTrendStart(int expectedCount) => Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));

        /// <summary>
        /// Example: record 10 of 200 becomes a progress event carrying Current 10 and Total 200.
        /// </summary>
        void IReadTrendListener<TTrend>.OnTrendProgress(int current, int total) =>
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent, new CoMoTrendProgress { Current = current, Total = total }));

        /// <summary>
        /// Trends are stored by the trend step's success handler instead, so this callback does
        /// nothing.
        /// </summary>
        void IReadTrendListener<TTrend>.OnTrendEnd(IEnumerable<TTrend> trends)
        {
        }

        /// <summary>
        /// Left empty; the flow step's handlers deal with the trend step's outcome.
        /// </summary>
        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }
    }
}
