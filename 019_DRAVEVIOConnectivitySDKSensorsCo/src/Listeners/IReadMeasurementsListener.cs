using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadMeasurementsListener : ICoMoProcessorListener, IFlowEventListener<CoMoMotorMeasurementsResponse>
    {
        /// <summary>
        /// Is invoked instead of OnResult when the sensor had no new trend.
        /// </summary>
        void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements);

        void OnBatteryRead(float batteryVoltage);

        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);

        void OnReadTrendOnDemandComplete(bool isSuccess);

        void OnSelfTestComplete(CoMoSelfTest result);

        void OnBatteryModeRead(CoMoBatteryMode mode);
    }
}
