/*
 * Declares a job contract that reads the battery mode; its OnEnd result gives both the mode value
 * and a feature request for it.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ReadBatteryMode
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Named OnEnd rather than OnJobEnd, so an implementation must match this name, not the
            /// one most other job callbacks use.
            /// </summary>
            void OnEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public BatteryMode BatteryMode { get; set; }

            public SensorFeatureRequest BatteryModeFeature { get; set; }
        }
    }
}
