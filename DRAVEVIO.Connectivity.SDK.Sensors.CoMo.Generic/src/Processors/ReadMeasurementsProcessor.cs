/*
 * Reads a sensor's measurements over Bluetooth by running sub-processors in order as the steps of
 * one ProcessorFlow. Each step's success handler writes into the shared _result response. Later
 * steps read earlier values through parameter delegates, for example the firmware version used by
 * battery mode, self-test and battery matrix, so the step order must be kept. Step starts,
 * progress and failures reach registered listeners as events. At the end, one of two result
 * callbacks is chosen by whether any trend data was collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    /// <summary>
    /// Implements IReadTrendListener so it can register itself on the trend sub-processor and relay
    /// that processor's start and progress callbacks as its own events.
    /// </summary>
    internal class ReadMeasurementsProcessor : CoMoProcessor<
        CoMoMeasurementsRequest,
        CoMoGenericMeasurementsResponse,
        IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Single response object, created once per processor instance, filled step by step and
        /// returned by ExecuteAsync.
        /// </summary>
        private readonly CoMoGenericMeasurementsResponse _result;
        /// <summary>
        /// Kept in a field so the task delegates, which run after the flow starts, can read the
        /// caller's options.
        /// </summary>
        private CoMoMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new CoMoGenericMeasurementsResponse();
        }

        protected override async Task<CoMoGenericMeasurementsResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            _request = request;

            // ReadFirmware must come before the steps that take _result.FirmwareVersion, and
            // ReadTrend before ReadTrendOnDemand, whose condition and append both depend on
            // _result.Trends.
            var flow = ProcessorFlow.Create(
                ReadFirmware(),
                ReadBatteryMode(),
                ReadBattery(),
                ReadNameplate(),
                WriteTime(),
                SelfTest(),
                ReadTrend(),
                ReadTrendOnDemand(),
                ReadBatteryMatrix());

            // OnStepFail receives the key of a failing step so listeners learn which step failed.
            await flow.InvokeAsync(OnStepFail);

            // Dispatched only after every step has run, so listeners receive the finished
            // response.
            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            var processor = new ReadFirmwareProcessor(Transporter);
            return ProcessorTask.New<object, string, IReadFirmwareListener, CoMoError>(processor, nameof(ReadFirmware))
                .OnSuccess(result => _result.FirmwareVersion = result);
        }

        private ProcessorTask ReadBatteryMode()
        {
            var processor = new ReadBatteryModeProcessor(Transporter);
            // The parameter is a delegate, so the firmware version is read when this step runs,
            // after ReadFirmware has stored it.
            return ProcessorTask.New<string, CoMoBatteryMode?, IReadBatteryModeListener, CoMoError>(processor, nameof(ReadBatteryMode))
                .SetParameter(() => _result.FirmwareVersion)
                .IgnoreAllErrors()
                .OnSuccess(result =>
                {
                    // The battery mode is nullable, and a null result raises no event.
                    if (result != null)
                        Listeners.DispatchEvents(p => p.OnBatteryModeRead(result.Value));
                });
        }

        private ProcessorTask ReadBattery()
        {
            var processor = new ReadBatteryProcessor(Transporter);
            return ProcessorTask.New<object, float, IReadBatteryListener, CoMoError>(processor, nameof(ReadBattery))
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    // Stores the voltage and also notifies listeners at once, before the flow
                    // ends.
                    _result.BatteryVoltage = result;
                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }

        private ProcessorTask ReadNameplate()
        {
            var processor = new ReadNameplateProcessor(Transporter);
            return ProcessorTask.New<object, CoMoGenericNameplate, IReadNameplateListener, CoMoError>(processor, nameof(ReadNameplate))
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingNameplateEvent))
                .OnSuccess(result => { _result.Nameplate = result; });
        }

        private ProcessorTask WriteTime()
        {
            var processor = new WriteTimeProcessor(Transporter);
            // Sends the caller's current Unix time in milliseconds; the bool result is not stored.
            return ProcessorTask.New<long, bool, IWriteTimeListener, CoMoError>(processor, nameof(WriteTime))
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask SelfTest()
        {
            var processor = new ReadSelfTestProcessor(Transporter);
            // Runs only when the request asks for a self-test; IsNewSelfTest and the firmware
            // version from ReadFirmware make up its request.
            return ProcessorTask.New<CoMoSelfTestRequest, CoMoSelfTest, IReadSelfTestListener, CoMoError>(processor, nameof(SelfTest))
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => new CoMoSelfTestRequest
                {
                    NewTest = _request.IsNewSelfTest,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingSelfTestEvent))
                .OnSuccess(result =>
                    Listeners.DispatchEvents(p => p.OnSelfTestComplete(result)));
        }

        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);
            // Registering this instance routes the trend processor's start and progress callbacks
            // through the explicit IReadTrendListener members below.
            processor.RegisterListener(this);

            // Of all trend errors, only RetryLater is marked as ignored;
            // LastMeasurementUnixTimeSeconds is passed as the last measurement timestamp.
            return ProcessorTask.New<CoMoReadTrendRequest, List<CoMoGenericTrendData>, IReadTrendListener, CoMoError>(processor, nameof(ReadTrend))
                .SetParameter(() => new CoMoReadTrendRequest
                {
                    LastMeasurementTimestamp = _request.LastMeasurementUnixTimeSeconds
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.RetryLater)
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent))
                .OnSuccess(result =>
                {
                    _result.Trends = result;
                });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            var processor = new ReadTrendOnDemandProcessor(Transporter);
            // Runs only when on-demand measurement is requested and fewer than 4320 trend entries
            // exist: with 100 entries it runs, with 4320 it is skipped, and with no stored list it
            // also runs.
            return ProcessorTask.New<object, CoMoGenericTrendData, IReadTrendOnDemandListener, CoMoError>(processor, nameof(ReadTrendOnDemand))
                .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < 4320))
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .IgnoreAllErrors()
                .OnSuccess(result =>
                {
                    // Starts an empty list so the single on-demand entry can still be appended
                    // when ReadTrend stored nothing.
                    if (_result.Trends == null)
                        _result.Trends = new List<CoMoGenericTrendData>();

                    // Concat appends the entry lazily; with 10 stored trends the sequence then
                    // yields 11.
                    _result.Trends = _result.Trends.Concat(new[] { result });

                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                .OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
        }

        private ProcessorTask ReadBatteryMatrix()
        {
            var processor = new ReadBatteryMatrixProcessor(Transporter);
            return ProcessorTask.New<string, CoMoBatteryMonitoringMatrix, IReadBatteryMatrixListener, CoMoError>(processor, nameof(ReadBatteryMatrix))
                .SetParameter(() => _result.FirmwareVersion)
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryMatrixConfigurationEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryMatrixConfiguration = result;
                    Listeners.DispatchEvents(p => p.OnBatteryMatrixRead(result));
                });
        }

        /// <summary>
        /// The step key is the nameof value given to each task, such as ReadTrend.
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(int current, int total)
        {
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent, new CoMoTrendProgress
            {
                Current = current,
                Total = total
            }));
        }

        /// <summary>
        /// Left empty because the trend list reaches _result through the task's OnSuccess handler
        /// instead.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<CoMoGenericTrendData> trends)
        {
        }

        /// <summary>
        /// Empty: trend errors and failures take no action in this listener; the trend task's own
        /// options decide what happens to them.
        /// </summary>
        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        /// <summary>
        /// Sends a state event with no payload; each OnBegin uses it to mark which step is
        /// starting.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // A null or an empty trend sequence both take the up-to-date branch, while any trend,
            // even a single on-demand entry, leads to OnResult.
            if (_result.Trends?.Any() == true)
            {
                Listeners.DispatchEvents(p => p.OnResult(_result));
            }
            else
            {
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
            }
        }
    }
}
