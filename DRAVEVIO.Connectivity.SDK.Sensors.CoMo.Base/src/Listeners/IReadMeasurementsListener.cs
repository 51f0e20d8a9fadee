using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Listener of the measurement read sequence of a CoMo profile device (motor, pump).
    /// </summary>
    public interface IReadMeasurementsListener<TResponse> : ICoMoProcessorListener, IFlowEventListener<TResponse>
    {
        /// <summary>
        /// Is invoked instead of OnResult when the sensor had no new trend.
        /// </summary>
        void OnResultUpToDate(TResponse measurements);

        void OnBatteryRead(float batteryVoltage);

        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);

        void OnReadTrendOnDemandComplete(bool isSuccess);

        void OnSelfTestComplete(CoMoSelfTest result);

        void OnBatteryModeRead(CoMoBatteryMode mode);
    }
}
