/*
 * Updates a sensor's calibration constants only when they differ from the requested values, and
 * returns whether the sensor ends up matching the request. ExecuteAsync reads the firmware
 * version, raises error events when the version is unreadable, older than 5.3.3 or the request is
 * incomplete, then converts the battery voltage constant for that firmware. A two-step flow then
 * reads the current calibration and writes new values only when needed. The steps share state
 * through fields: _isCalibrationUpToDate decides whether the write runs, and _result carries the
 * outcome.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class UpdateCalibrationProcessor : CoMoProcessor<CoMoCalibrationUpdateRequest, bool, IUpdateCalibrationListener>
    {
        /// <summary>
        /// Hardware type for which the piezo constant is neither required in the request nor
        /// compared against the sensor.
        /// </summary>
        private const string StandardPerformanceHardwareType = "StandardPerformance";

        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private string _firmwareVersion;
        private CoMoCalibrationUpdateRequest _request;
        /// <summary>
        /// Stays true unless the read step finds different values or reports NoData or OutOfMemory;
        /// only then does the write step run.
        /// </summary>
        private bool _isCalibrationUpToDate = true;
        /// <summary>
        /// Set to true by a matching read, or to the write step's own result; otherwise stays
        /// false.
        /// </summary>
        private bool _result = false;

        public UpdateCalibrationProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoCalibrationUpdateRequest request)
        {
            _request = request;
            // This version string is used for the minimum-version check, the constant conversion,
            // the read parameter and the write request.
            _firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);

            if (string.IsNullOrWhiteSpace(_firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // Compared as versions rather than as text, so for example "5.3.2" falls below the
            // "5.3.3" minimum and raises FeatureNotSupported.
            if (_firmwareVersion.ToVersion() < "5.3.3".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
            }

            if (!ValidateRequest(_request))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));
            }

            // The constant is converted in place on the caller's request object, from
            // BaseFirmwareVersion to the firmware read from the sensor, and restored after the flow.
            // The comparison and the write both use the converted value.
            var originalBatteryVoltageConstant = _request.CalibrationData.BatteryVoltageConstant;
            if (_request.CalibrationData.BatteryVoltageConstant.HasValue)
            {
                _request.CalibrationData.BatteryVoltageConstant = CoMoSensorUtils.ConvertBatteryVoltageConstant(_request.CalibrationData.BatteryVoltageConstant.Value,
                    _request.BaseFirmwareVersion, _firmwareVersion);
            }

            // Read must come before write, because the write step's ExecuteIf condition reads the
            // flag that the read step sets.
            ProcessorFlow flow = ProcessorFlow.Create(ReadCalibration(), WriteCalibration());

            try
            {
                await flow.InvokeAsync(OnStepFail);
            }
            finally
            {
                // Runs even if the flow throws, so the caller's request object gets its original
                // constant back in every case.
                _request.CalibrationData.BatteryVoltageConstant = originalBatteryVoltageConstant;
            }

            return _result;
        }

        /// <summary>
        /// Requires the base firmware version and all three constants; the piezo constant may be
        /// absent only on StandardPerformance hardware.
        /// </summary>
        private bool ValidateRequest(CoMoCalibrationUpdateRequest request)
        {
            return !string.IsNullOrEmpty(_request.BaseFirmwareVersion)
                   && request.CalibrationData.BatteryVoltageConstant.HasValue
                   && request.CalibrationData.CPUTemperatureOffset.HasValue
                   && request.CalibrationData.MEMSAccelerometerConstant.HasValue
                   && (request.CalibrationData.PiezoAccelerometerConstant.HasValue
                       || Transporter.DeviceConnection.Device.HardwareType == StandardPerformanceHardwareType);
        }

        private IFlowTask ReadCalibration()
        {
            var command = new ReadCalibrationDataProcessor(Transporter);
            return ProcessorTask.New(command, "ReadCalibration")
                .SetParameter(() => _firmwareVersion)
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.NoData || error.CommandErrorCode == CoMoErrorCode.OutOfMemory)
                .OnBegin(() => DispatchState(CoMoUpdateCalibrationEvents.ReadingCalibrationData))
                .OnError(err =>
                {
                    // These two codes are ignored by the flow, so execution continues, and they
                    // are treated as missing calibration that must be written.
                    if (err.CommandErrorCode == CoMoErrorCode.OutOfMemory || err.CommandErrorCode == CoMoErrorCode.NoData)
                    {
                        _isCalibrationUpToDate = false;
                    }
                })
                .OnSuccess(result =>
                {
                    // The comparison runs against the converted battery constant, because the
                    // conversion is still in place while the flow runs.
                    _isCalibrationUpToDate = CheckCalibrationValues(result, _request.CalibrationData);
                    if (_isCalibrationUpToDate)
                    {
                        _result = true;
                    }
                });
        }

        private IFlowTask WriteCalibration()
        {
            var command = new WriteCalibrationDataProcessor(Transporter);
            // Skipped when the read found matching values; otherwise the sensor's reply becomes
            // the result, and listeners are told that the calibration was updated.
            return ProcessorTask.New(command, "WriteCalibration")
                .ExecuteIf(() => !_isCalibrationUpToDate)
                .SetParameter(() => CoMoSensorUtils.BuildCalibrationWriteRequest(_request.CalibrationData, _firmwareVersion))
                .OnBegin(() => DispatchState(CoMoUpdateCalibrationEvents.WritingCalibrationData))
                .OnSuccess(result =>
                {
                    _result = result;
                    Listeners.DispatchEvents(p => p.OnSensorCalibrationUpdated());
                });
        }

        private bool CheckCalibrationValues(CoMoCalibrationData currentData, CoMoCalibrationData targetData)
        {
            // GetValueOrDefault makes a missing value compare as 0, so null on one side and 0f on
            // the other count as equal; floats are compared exactly.
            return currentData.BatteryVoltageConstant.GetValueOrDefault() == targetData.BatteryVoltageConstant.GetValueOrDefault()
                   && currentData.CPUTemperatureOffset.GetValueOrDefault() == targetData.CPUTemperatureOffset.GetValueOrDefault()
                   && currentData.MEMSAccelerometerConstant.GetValueOrDefault() == targetData.MEMSAccelerometerConstant.GetValueOrDefault()
                   && CheckPiezoData(currentData.PiezoAccelerometerConstant, targetData.PiezoAccelerometerConstant);
        }

        private bool CheckPiezoData(float? currentConstant, float? targetConstant)
        {
            // On StandardPerformance hardware the piezo constant never blocks a match, whatever
            // its values.
            return Transporter.DeviceConnection.Device.HardwareType == StandardPerformanceHardwareType
                || currentConstant.GetValueOrDefault() == targetConstant.GetValueOrDefault();
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            // The listener is cast to IFlowEventListener, so it must implement that interface as
            // well as IUpdateCalibrationListener.
            Listeners.DispatchEvents(p => ((IFlowEventListener)p).OnStepFail(stepKey, exception));
        }

        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => ((IFlowEventListener)p).OnEvent(eventType, null));
        }
    }
}
