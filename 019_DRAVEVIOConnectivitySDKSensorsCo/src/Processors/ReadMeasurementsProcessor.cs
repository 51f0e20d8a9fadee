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
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// The read sequence of CoMo Generic over the motor records: firmware, battery mode, battery,
    /// nameplate, time, self-test, trend, trend on demand, battery matrix, in one response.
    /// </summary>
    internal class ReadMeasurementsProcessor : CoMoProcessor<CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        private const int MaximumTrendCount = 4320;
        private readonly CoMoMotorMeasurementsResponse _result = new CoMoMotorMeasurementsResponse();
        private CoMoMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoMotorMeasurementsResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            _request = request;
            var trend = new ReadTrendProcessor(Transporter);
            trend.RegisterListener(this);

            await ProcessorFlow.Create(
                ProcessorTask.New<object, string, IReadFirmwareListener, CoMoError>(new ReadFirmwareProcessor(Transporter), "ReadFirmware")
                    .OnSuccess(result => _result.FirmwareVersion = result),
                ProcessorTask.New<string, CoMoBatteryMode?, IReadBatteryModeListener, CoMoError>(new ReadBatteryModeProcessor(Transporter), "ReadBatteryMode")
                    .SetParameter(() => _result.FirmwareVersion)
                    .IgnoreAllErrors()
                    .OnSuccess(result =>
                    {
                        if (result != null)
                            Listeners.DispatchEvents(p => p.OnBatteryModeRead(result.Value));
                    }),
                ProcessorTask.New<object, float, IReadBatteryListener, CoMoError>(new ReadBatteryProcessor(Transporter), "ReadBattery")
                    .IgnoreAllErrors()
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent))
                    .OnSuccess(result =>
                    {
                        _result.BatteryVoltage = result;
                        Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                    }),
                ProcessorTask.New<object, CoMoMotorNameplate, IReadNameplateListener, CoMoError>(new ReadNameplateProcessor(Transporter), "ReadNameplate")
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
                ProcessorTask.New<CoMoReadTrendRequest, List<CoMoMotorTrendData>, IReadTrendListener, CoMoError>(trend, "ReadTrend")
                    .SetParameter(() => new CoMoReadTrendRequest { LastMeasurementTimestamp = _request.LastMeasurementUnixTimeSeconds, FirmwareVersion = _result.FirmwareVersion })
                    .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.RetryLater)
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent))
                    .OnSuccess(result => _result.Trends = result),
                ProcessorTask.New<object, CoMoMotorTrendData, IReadTrendOnDemandListener, CoMoError>(new ReadTrendOnDemandProcessor(Transporter), "ReadTrendOnDemand")
                    .ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < MaximumTrendCount))
                    .OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendOnDemandEvent))
                    .IgnoreAllErrors()
                    .OnSuccess(result =>
                    {
                        _result.Trends = (_result.Trends ?? Enumerable.Empty<CoMoMotorTrendData>()).Concat(new[] { result });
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
                        _result.BatteryMatrixConfiguration = result;
                        Listeners.DispatchEvents(p => p.OnBatteryMatrixRead(result));
                    }))
                .InvokeAsync((key, ex) => Listeners.DispatchEvents(p => p.OnStepFail(key, ex)));

            if (_result.Trends?.Any() == true)
                Listeners.DispatchEvents(p => p.OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
            return _result;
        }

        private void DispatchState(FlowEventType eventType) => Listeners.DispatchEvents(p => p.OnEvent(eventType, null));

        void IReadTrendListener.OnTrendStart(int expectedCount) => Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));

        void IReadTrendListener.OnTrendProgress(int current, int total) =>
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent, new CoMoTrendProgress { Current = current, Total = total }));

        void IReadTrendListener.OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {
        }

        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }
    }
}
