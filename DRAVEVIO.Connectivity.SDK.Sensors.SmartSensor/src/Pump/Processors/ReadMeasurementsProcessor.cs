/*
 * Reads everything from a pump sensor in one pass. It builds an ordered flow of sub-processors,
 * and their success callbacks fill one shared response. Request flags decide whether the optional
 * steps run: nameplate restore, self test and on-demand trend. Battery, self test and on-demand
 * trend tolerate any error, the nameplate step tolerates only NoNameplateSet, and the trend step
 * tolerates only DataNotAvailable. Firmware, nameplate write and time write tolerate none. After
 * the flow ends, listeners get the response through OnResult and it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using Events = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models.PumpSensorReadMeasurementEvents;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// Runs the read sequence as one flow and collects everything into a single response. A
    /// failed step goes to OnStepFail and the later steps still run.
    /// </summary>
    internal class ReadMeasurementsProcessor : SmartSensorProcessor<PumpSensorMeasurementsRequest, PumpSensorMeasurementsResponse, IReadMeasurementsListener>
    {
        /// <summary>
        /// State for each call, set at the start of ExecuteAsync and read by the step lambdas when
        /// the flow reaches them.
        /// </summary>
        private PumpSensorMeasurementsResponse _result;
        private PumpSensorMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<PumpSensorMeasurementsResponse> ExecuteAsync(PumpSensorMeasurementsRequest request)
        {
            // Kept in a field so that the ExecuteIf and SetParameter lambdas, which are evaluated
            // when each step runs, see this call's request.
            _request = request;
            // A fresh response on every call, so values from an earlier read are not carried into
            // this one.
            _result = new PumpSensorMeasurementsResponse();

            // The nameplate is restored before it is read, so the response holds what the sensor
            // keeps; the on-demand record is added after the trend records.
            await ProcessorFlow.Create(
                    Step(new ReadFirmwareProcessor(Transporter), "ReadFirmware")
                        .OnSuccess(result => _result.FirmwareVersion = result),
                    Step(new ReadBatteryProcessor(Transporter), "ReadBattery")
                        .IgnoreAllErrors()
                        .OnBegin(() => DispatchState(Events.ReadingBatteryEvent))
                        .OnSuccess(result =>
                        {
                            // Set only on success. If the step fails, BatteryVoltage stays null
                            // and OnBatteryRead is not sent.
                            _result.BatteryVoltage = result;
                            Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                        }),
                    Step(new WriteNameplateProcessor(Transporter), "WriteNameplate")
                        .ExecuteIf(() => _request.NameplateToBeRestored != null)
                        .SetParameter(() => _request.NameplateToBeRestored),
                    Step(new ReadNameplateProcessor(Transporter), "ReadNameplate")
                        .IgnoreError(error => error.Code == SmartSensorErrorCode.NoNameplateSet)
                        .OnBegin(() => DispatchState(Events.ReadingNameplateEvent))
                        .OnSuccess(result => _result.Nameplate = result),
                    Step(new WriteTimeProcessor(Transporter), "WriteTime")
                        .SetParameter(() => _request.CurrentUnixTimeMillis),
                    Step(new ReadSelfTestProcessor(Transporter), "SelfTest")
                        .ExecuteIf(() => _request.IsSelfTestRequired)
                        .SetParameter(() => _request.IsNewSelfTest)
                        .IgnoreAllErrors()
                        .OnBegin(() => DispatchState(Events.SelfTestEvent))
                        .OnSuccess(result => Listeners.DispatchEvents(p => p.OnSelfTestComplete(result))),
                    Step(new ReadTrendProcessor(Transporter, OnTrendStart, OnTrendProgress), "ReadTrend")
                        .SetParameter(() => _request.LastMeasurementUnixTimeSeconds)
                        .IgnoreError(error => error.Code == SmartSensorErrorCode.DataNotAvailable)
                        .OnSuccess(result => _result.Trends = result),
                    Step(new ReadTrendOnDemandProcessor(Transporter), "ReadTrendOnDemand")
                        .ExecuteIf(() => _request.MeasurementOnDemand)
                        .IgnoreAllErrors()
                        .OnBegin(() => DispatchState(Events.ReadingTrendOnDemandEvent))
                        .OnSuccess(result =>
                        {
                            // Appended to whatever ReadTrend stored. If ReadTrend ended with
                            // DataNotAvailable, the initial empty list is kept and holds only this
                            // record. Listeners get OnReadTrendOnDemandComplete(true) here, and
                            // false on an error or exception.
                            _result.Trends.Add(result);
                            Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                        })
                        .OnError(error => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)))
                        .OnFail(exception => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false))))
                .InvokeAsync(OnStepFail);

            // Runs after the whole flow. Steps that failed were already reported through
            // OnStepFail, so the response may be partial, for example with firmware and trends set
            // but Nameplate null.
            Listeners.DispatchEvents(p => p.OnResult(_result));
            return _result;
        }

        /// <summary>
        /// Helper that lets each step's generic types be inferred from its processor. The key names
        /// the step.
        /// </summary>
        private static ProcessorTask<TInput, TOutput, TListener, SmartSensorError> Step<TInput, TOutput, TListener>(
            SmartSensorProcessor<TInput, TOutput, TListener> processor, string key)
            where TListener : ISmartSensorProcessorListener
        {
            return ProcessorTask.New(processor, key);
        }

        /// <summary>
        /// Passed to ReadTrendProcessor as a callback, and forwards the record count as the
        /// ReadingTrend payload.
        /// </summary>
        private void OnTrendStart(int count) => Listeners.DispatchEvents(p => p.OnEvent(Events.ReadingTrendEvent, count));

        /// <summary>
        /// Wraps the pair in a PumpSensorTrendProgress, so record 3 of 10 becomes Current 3 and
        /// Total 10.
        /// </summary>
        private void OnTrendProgress(int current, int total)
        {
            Listeners.DispatchEvents(p => p.OnEvent(Events.ReadingTrendProgressEvent, new PumpSensorTrendProgress { Current = current, Total = total }));
        }

        /// <summary>
        /// Handler given to InvokeAsync. It forwards the step key and the exception to every
        /// listener.
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception) => Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));

        /// <summary>
        /// State events carry a null payload; only the trend events carry data.
        /// </summary>
        private void DispatchState(FlowEventType eventType) => Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
    }
}
