/*
 * Builds one measurement snapshot by running sub-processors for firmware, dispense log, current
 * trend and, when requested, self-test as steps of a single ProcessorFlow on the same transporter.
 * Each step's OnSuccess callback writes into the shared _result, which ExecuteAsync dispatches and
 * returns once the flow completes. The firmware and self-test steps are marked to ignore all
 * errors. Failures the flow reports are forwarded to listeners through OnStepFail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadMeasurementsProcessor : SALTProcessor<SALTMeasurementsRequest, SALTMeasurementsResponse, IReadMeasurementsListener>
    {
        /// <summary>
        /// Kept so the self-test step's ExecuteIf condition can read IsSelfTestRequired when the
        /// flow evaluates it.
        /// </summary>
        private SALTMeasurementsRequest _request;
        private SALTMeasurementsResponse _result;
        
        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SALTMeasurementsResponse> ExecuteAsync(SALTMeasurementsRequest request)
        {
            _request = request;
            // A new response for every run; step callbacks fill it in place, so entries from an
            // earlier run never carry over.
            _result = new SALTMeasurementsResponse();
            var flow = ProcessorFlow.Create(
                ReadFirmware(),
                ReadDispenseLog(),
                ReadTrend(),
                ReadSelfTest());
            await flow.InvokeAsync((stepKey, exception) => OnStepFail(stepKey, exception));
            // Sent after the flow returns, holding only what successful steps wrote;
            // FirmwareVersion stays unset if the firmware step produced no result.
            Listeners.DispatchEvents(p => p.OnMeasurementsRead(_result));
            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            ReadFirmwareProcessor processor = new ReadFirmwareProcessor(Transporter);
            return ProcessorTask.New(processor, nameof(ReadFirmware))
                                .IgnoreAllErrors()
                                .OnSuccess(fwVersion =>
                                {
                                    _result.FirmwareVersion = fwVersion;
                                    // Besides filling the response, the version is also sent to
                                    // listeners as its own event.
                                    Listeners.DispatchEvents(p => p.OnFirmwareRead(fwVersion));
                                });
        }

        private ProcessorTask ReadDispenseLog()
        {
            ReadDispenseLogProcessor processor = new ReadDispenseLogProcessor(Transporter);
            return ProcessorTask.New(processor, nameof(ReadDispenseLog))
                                .OnSuccess(dispenseLog =>
                                {
                                    // Whichever of the dispense-log and trend steps succeeds first
                                    // creates the list, so it stays null if neither succeeds.
                                    if (_result.MeasurementEntries == null)
                                    {
                                        _result.MeasurementEntries = new List<SALTMeasurementEntry>();
                                    }
                                    // Each log record becomes its own entry with only
                                    // DispenseLogEntry set; for example, three records plus a
                                    // later trend step give four entries, the trend entry last.
                                    _result.MeasurementEntries.AddRange(dispenseLog.Select(d => new SALTMeasurementEntry { DispenseLogEntry = d}));
                                });
        }

        private ProcessorTask ReadTrend()
        {
            ReadTrendCurrentProcessor processor = new ReadTrendCurrentProcessor(Transporter);
            return ProcessorTask.New(processor, nameof(ReadTrend))
                                .OnSuccess(trend =>
                                {
                                    if (_result.MeasurementEntries == null)
                                    {
                                        _result.MeasurementEntries = new List<SALTMeasurementEntry>();
                                    }
                                    // The trend step adds exactly one entry, with only
                                    // TrendCurrent set.
                                    _result.MeasurementEntries.Add(new SALTMeasurementEntry { TrendCurrent = trend });
                                });
        }
        
        private ProcessorTask ReadSelfTest()
        {
            ReadSelfTestProcessor processor = new ReadSelfTestProcessor(Transporter);
            // Runs only when the request asks for it, and its errors are ignored; the self-test
            // result goes to listeners but is never stored in _result.
            return ProcessorTask.New(processor, nameof(ReadSelfTest))
                                .ExecuteIf(() => _request.IsSelfTestRequired)
                                .IgnoreAllErrors()
                                .OnSuccess(selfTest =>
                                {
                                    Listeners.DispatchEvents(p => p.OnSelfTestRead(selfTest));
                                });
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            // Only relays the step key and exception to listeners; this method itself does nothing
            // else with the failure.
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
