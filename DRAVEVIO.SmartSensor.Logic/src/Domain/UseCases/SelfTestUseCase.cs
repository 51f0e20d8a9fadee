using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the sensor's self test. The result is always reported, null when the test could not
    /// be read; isSupported is false when the sensor has no self test.
    /// </summary>
    public class SelfTestUseCase : SdkBaseUseCase<IJob, SelfTestUseCase.Parameter, SelfTestUseCase.ICallback>, Sensors.Contracts.Jobs.SelfTest.ICallback
    {
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnSelfTestResult(null, IsSupported(Parameters?.SensorInfo?.SensorTypeKey));
        }

        void Sensors.Contracts.Jobs.SelfTest.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            Callback?.OnSelfTestResult(isSuccessful ? result : null, true);
        }

        public class Parameter : Sensors.Contracts.Jobs.SelfTest.Parameter
        {
        }

        public interface ICallback
        {
            void OnSelfTestResult(Result result, bool isSupported);
        }
    }
}
