/*
 * Defines the job contract for writing WirelessHART settings: the parameter carries the feature
 * model to write, and the callback reports only success and a message at the end.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Contract for writing WirelessHART settings from the mapped feature model.
    /// </summary>
    namespace WriteWirelessHartSettings
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public WirelessHartSensorFeatures WHSensorFeatures { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
