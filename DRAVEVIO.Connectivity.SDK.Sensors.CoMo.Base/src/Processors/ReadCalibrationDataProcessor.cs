/*
 * Collects four calibration values into one CoMoCalibrationData by running a ProcessorFlow of
 * ReadCalibrationOffsetProcessor steps, each asking for one CalibrationOffsetType. Before the flow
 * runs, the firmware version is taken from the caller or, if that is blank, read through a nested
 * ReadFirmwareProcessor. Versions below 5.3.3 are reported as unsupported. Each step announces
 * itself to listeners in OnBegin and writes its own field of the shared _result in OnSuccess,
 * while failing steps are forwarded as OnStepFail. After the flow, listeners receive OnResult with
 * the same object that is returned.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadCalibrationDataProcessor : CoMoProcessor<string, CoMoCalibrationData, IReadCalibrationDataListener>
    {
        /// <summary>
        /// Queried only when the caller supplies no firmware version.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private string _firmwareVersion;
        private CoMoCalibrationData _result = null;

        public ReadCalibrationDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<CoMoCalibrationData> ExecuteAsync(string firmwareVersion)
        {
            // Null, empty and whitespace-only strings all count as blank, and only then is the
            // device asked for its firmware.
            _firmwareVersion = string.IsNullOrWhiteSpace(firmwareVersion) ? await _readFirmwareProcessor.ExecuteCommandAsync() : firmwareVersion;

            if (string.IsNullOrWhiteSpace(_firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // The comparison uses ToVersion on both sides, so 5.3.3 itself passes.
            if (_firmwareVersion.ToVersion() < "5.3.3".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
            }

            // A new object for each run, so values from an earlier run don't carry over; a step
            // that fails or is skipped leaves its field as the constructor set it.
            _result = new CoMoCalibrationData();
            // Each step builds its own ReadCalibrationOffsetProcessor on the shared transporter
            // and differs only in the offset type, event and target field.
            var flow = ProcessorFlow.Create(
                ReadBatteryVoltage(),
                ReadCPUTemperature(),
                ReadMEMSAccelerometer(),
                ReadPiezoAccelerometer());


            await flow.InvokeAsync(OnStepFail);
            Listeners.DispatchEvents(e => e.OnResult(_result));
            return _result;
        }

        /// <summary>
        /// Skipped when the connected device's HardwareType is "StandardPerformance", in which case
        /// PiezoAccelerometerConstant is not written.
        /// </summary>
        private IFlowTask ReadPiezoAccelerometer()
        {
            var readCalibrationOffsetProcessor = new ReadCalibrationOffsetProcessor(Transporter);
            return ProcessorTask.New(readCalibrationOffsetProcessor, "ReadPiezoAccelerometer")
            .ExecuteIf(() => Transporter.DeviceConnection.Device.HardwareType != "StandardPerformance")
            .SetParameter(() => CalibrationOffsetType.PiezoAccelerometer)
            .OnBegin(() => DispatchState(CoMoReadCalibrationDataEvents.ReadingPiezoAccelerometerConstant))
            .OnSuccess((CoMoCalibrationOffset result) => _result.PiezoAccelerometerConstant = result.Offset);
        }

        /// <summary>
        /// Unlike the other steps, it stores the Z calibration constant from MEMSOffset rather than
        /// the plain Offset.
        /// </summary>
        private IFlowTask ReadMEMSAccelerometer()
        {
            var readCalibrationOffsetProcessor = new ReadCalibrationOffsetProcessor(Transporter);
            return ProcessorTask.New(readCalibrationOffsetProcessor, "ReadMEMSAccelerometer")
            .SetParameter(() => CalibrationOffsetType.MEMSAccelerometer)
            .OnBegin(() => DispatchState(CoMoReadCalibrationDataEvents.ReadingMEMSAccelerometerConstant))
            .OnSuccess((CoMoCalibrationOffset result) => _result.MEMSAccelerometerConstant = result.MEMSOffset.CalibrationData.CalibrationConstantZ);
        }

        /// <summary>
        /// Stores the returned Offset as CPUTemperatureOffset.
        /// </summary>
        private IFlowTask ReadCPUTemperature()
        {
            var readCalibrationOffsetProcessor = new ReadCalibrationOffsetProcessor(Transporter);
            return ProcessorTask.New(readCalibrationOffsetProcessor, "ReadCPUTemperature")
            .SetParameter(() => CalibrationOffsetType.CPUTemperature)
            .OnBegin(() => DispatchState(CoMoReadCalibrationDataEvents.ReadingCPUTemperatureOffset))
            .OnSuccess((CoMoCalibrationOffset result) => _result.CPUTemperatureOffset = result.Offset);
        }

        /// <summary>
        /// Stores the returned Offset as BatteryVoltageConstant.
        /// </summary>
        private IFlowTask ReadBatteryVoltage()
        {
            var readCalibrationOffsetProcessor = new ReadCalibrationOffsetProcessor(Transporter);
            return ProcessorTask.New(readCalibrationOffsetProcessor, "ReadBatteryVoltage")
            .SetParameter(() => CalibrationOffsetType.BatteryVoltage)
            .OnBegin(() => DispatchState(CoMoReadCalibrationDataEvents.ReadingBatteryVoltageConstant))
            .OnSuccess((CoMoCalibrationOffset result) => _result.BatteryVoltageConstant = result.Offset);
        }

        /// <summary>
        /// Passed to InvokeAsync so each failing step's key and exception reach listeners.
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(e => e.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Forwards a flow event type to every listener's OnEvent; the steps' OnBegin callbacks use
        /// it to report progress.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType));
        }
    }
}
