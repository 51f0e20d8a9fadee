/*
 * Declares a job contract that takes a list of profile IDs and ends with a result holding
 * connection details and a feature request.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace GetProfileConnectionInfo
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public List<int> ProfileIds { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        /// <summary>
        /// Both parts arrive in the single end call, so the callback gets the channel details and
        /// the feature request together.
        /// </summary>
        public class Result
        {
            public ProfileConnectionInfo ChannelDetails { get; set; }

            public SensorFeatureRequest FeatureRequest { get; set; }
        }
    }
}
