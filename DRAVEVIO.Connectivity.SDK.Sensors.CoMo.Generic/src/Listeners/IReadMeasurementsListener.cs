using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners
{
    /// <summary>
    /// Defines a listener that listens for read measurements events.
    /// </summary>
    public interface IReadMeasurementsListener : ICoMoGenericProcessorListener, IFlowEventListener<CoMoGenericMeasurementsResponse>
    {
        /// <summary>
        /// Is invoked when the measurements are read, but are backed by cache and are up to date.
        /// </summary>
        /// <param name="measurements">The cached measurements</param>
        void OnResultUpToDate(CoMoGenericMeasurementsResponse measurements);

        /// <summary>
        /// Is invoked when the battery voltage is read
        /// </summary>
        /// <param name="batteryVoltage">battery voltage</param>
        void OnBatteryRead(float batteryVoltage);

        /// <summary>
        /// Is invoked when the battery monitoring matrix is read
        /// </summary>
        /// <param name="batteryMonitoringMatrix">battery monitoring matrix</param>
        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);

        /// <summary>
        /// Is invoked when all trends are read
        /// </summary>
        /// <param name="isSuccess">indicate a success, if a temperature trend is detected</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);

        /// <summary>
        /// Is invoked when the self test is run
        /// </summary>
        /// <param name="result">Result of the test</param>
        void OnSelfTestComplete(CoMoSelfTest result);
        
        /// <summary>
        /// Is invoked when the battery mode is read
        /// </summary>
        /// <param name="mode">Battery mode</param>
        void OnBatteryModeRead(CoMoBatteryMode mode);
    }
}
