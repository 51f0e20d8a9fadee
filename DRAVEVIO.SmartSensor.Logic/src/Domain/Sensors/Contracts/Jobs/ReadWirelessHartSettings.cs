/*
 * Declares a job contract with no extra parameters whose end call hands back the WirelessHart
 * feature settings with success and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ReadWirelessHartSettings
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, WirelessHartSensorFeatures settings);
        }
    }
}
