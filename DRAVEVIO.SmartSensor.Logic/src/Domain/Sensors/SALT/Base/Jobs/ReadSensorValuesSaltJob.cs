/*
 * Ends the read-values job at once without connecting to the device: it reports success to
 * Callback with a Result whose SensorFeatures is null, then returns an already completed task.
 * EndAsync is not called, so that report is the only end signal this job gives.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class ReadSensorValuesSaltJob : SdkJobSaltBase<Parameter, ICallback>, ISdkJob
    {
        public ReadSensorValuesSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            Callback?.OnJobEnd(true, null, new Result { SensorFeatures = null });
            return Task.FromResult(false);
        }
    }
}
