/*
 * Writes a set of calibration values to a CoMo sensor over Bluetooth after confirming its firmware
 * supports it. The firmware version is taken from the request or read from the device, then
 * checked against a minimum version. Each calibration value becomes one step of a sequential flow,
 * and each step hands a CoMoCalibrationOffset to its own WriteCalibrationOffsetProcessor. Steps
 * whose value is absent are skipped. Step failures, progress states and final completion are all
 * reported to the registered listeners.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the calibration data.
    /// </summary>
    internal class WriteCalibrationDataProcessor : CoMoProcessor<CoMoCalibrationWriteRequest, bool, IWriteCalibrationDataListener>
    {
        /// <summary>
        /// Reused on every execution to read the firmware version when the request does not supply
        /// one.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Kept in a field because the step lambdas built below read it lazily, when the flow runs,
        /// not when the steps are created.
        /// </summary>
        private CoMoCalibrationWriteRequest _request;
        private string _firmwareVersion;

        public WriteCalibrationDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoCalibrationWriteRequest request)
        {
            _request = request;

            // A non-blank version in the request skips the Bluetooth round trip; a blank or
            // whitespace one falls back to reading the device.
            _firmwareVersion = !string.IsNullOrWhiteSpace(request.FirmwareVersion) ? request.FirmwareVersion : await _readFirmwareProcessor.ExecuteCommandAsync();

            if (string.IsNullOrWhiteSpace(_firmwareVersion))
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));

            // Compares parsed versions, not strings, so "5.3.2" is below "5.3.3" and reports
            // FeatureNotSupported, while "5.10.0" passes.
            if (_firmwareVersion.ToVersion() < "5.3.3".ToVersion())
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));

            // Steps are listed in the order they are meant to run; each one is named after its
            // builder method via nameof.
            var flow = ProcessorFlow.Create(
                        WriteBatteryVoltage(),
                        WriteCPUTemperature(),
                        WriteMEMSAccelerometer(),
                        WritePiezoAccelerometer()
                    );

            // OnStepFail is passed in so that a failing step is reported to listeners with its key
            // and exception.
            await flow.InvokeAsync(OnStepFail);

            Listeners.DispatchEvents(e => e.OnCalibrationDataWritten());

            return true;
        }

        private ProcessorTask WriteBatteryVoltage()
        {
            // A fresh offset processor per step shares this processor's transporter.
            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(new WriteCalibrationOffsetProcessor(Transporter), nameof(WriteBatteryVoltage))
                                .ExecuteIf(() => _request.CalibrationData.BatteryVoltageConstant.HasValue)
                                .SetParameter(() => new CoMoCalibrationOffset
                                {
                                    SubType = CalibrationOffsetType.BatteryVoltage,
                                    Offset = _request.CalibrationData.BatteryVoltageConstant
                                })
                                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingBatteryVoltageConstant));
        }

        private ProcessorTask WriteCPUTemperature()
        {
            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(new WriteCalibrationOffsetProcessor(Transporter), nameof(WriteCPUTemperature))
                                .ExecuteIf(() => _request.CalibrationData.CPUTemperatureOffset.HasValue)
                                .SetParameter(() => new CoMoCalibrationOffset
                                {
                                    SubType = CalibrationOffsetType.CPUTemperature,
                                    Offset = _request.CalibrationData.CPUTemperatureOffset
                                })
                                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingCPUTemperatureOffset));
        }

        private ProcessorTask WriteMEMSAccelerometer()
        {
            // The condition checks only the MEMS constant, but the payload is built from the whole
            // calibration data and set as MEMSOffset with Offset left null, so
            // WriteCalibrationOffsetProcessor takes its MEMS encoding branch.
            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(new WriteCalibrationOffsetProcessor(Transporter), nameof(WriteMEMSAccelerometer))
                                .ExecuteIf(() => _request.CalibrationData.MEMSAccelerometerConstant.HasValue)
                                .SetParameter(() => new CoMoCalibrationOffset
                                {
                                    SubType = CalibrationOffsetType.MEMSAccelerometer,
                                    MEMSOffset = CoMoSensorUtils.BuildMEMSAccelerometerOffset(_request.CalibrationData)
                                })
                                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingMEMSAccelerometerConstant));
        }

        private ProcessorTask WritePiezoAccelerometer()
        {
            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(new WriteCalibrationOffsetProcessor(Transporter), nameof(WritePiezoAccelerometer))
                                .ExecuteIf(() => _request.CalibrationData.PiezoAccelerometerConstant.HasValue
                                    && Transporter.DeviceConnection.Device.HardwareType != "StandardPerformance")
                                .SetParameter(() => new CoMoCalibrationOffset
                                {
                                    SubType = CalibrationOffsetType.PiezoAccelerometer,
                                    Offset = _request.CalibrationData.PiezoAccelerometerConstant
                                })
                                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingPiezoAccelerometerConstant));
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(e => e.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Forwards a progress state with no payload, fired as each step begins.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }
    }
}
