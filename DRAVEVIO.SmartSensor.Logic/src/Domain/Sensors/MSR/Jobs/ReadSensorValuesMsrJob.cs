/*
 * Finishes an MSR read-sensor-values job without contacting the device. It reports success at once
 * with a Result whose SensorFeatures is null, then returns a completed task.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.SdkJobBase<
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Parameter,
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.ICallback>.DispatchEndEvent;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    [SuppressMessage("Roslyn", "CA1034")]
    public class ReadSensorValuesMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        public ReadSensorValuesMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity) : base(localization, popup, connectivity)
        {
        }

        protected override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reports through the inherited Callback member. When it is null, nothing is sent.
            Callback?.OnJobEnd(true, null, new Result
            {
                SensorFeatures = null
            });

            // Task.FromResult(true) gives an already completed Task<bool>, which is returned as a
            // plain Task, so callers get no value from it.
            return Task.FromResult(true);
        }
    }
}
