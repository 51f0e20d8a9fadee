using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadMeasurementsListener : ICoMoProcessorListener, IFlowEventListener<CoMoPumpMeasurementsResponse>
    {
        /// <summary>
        /// Is invoked instead of OnResult when the sensor had no new trend.
        /// </summary>
        void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements);

        void OnBatteryRead(float batteryVoltage);

        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);

        void OnReadTrendOnDemandComplete(bool isSuccess);

        void OnSelfTestComplete(CoMoSelfTest result);

        void OnBatteryModeRead(CoMoBatteryMode mode);
    }
}
