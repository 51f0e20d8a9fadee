/*
 * Declares the commissioning settings write contract. The settings come from a nested DataSource
 * holding sensor property values and an asset, and the end callback returns a feature request.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WriteCommissioningSettings
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Support is judged from the same DataSource type the parameter carries, plus a flag
            /// saying whether feature values are ignored, so it can be checked without building a
            /// Parameter.
            /// </summary>
            Task<bool> IsSupportedAsync(Parameter.DataSource dataSource, bool isFeatureValueIgnored);
        }

        public class Parameter : SdkJobParameterBase
        {
            public DataSource SettingsDataSource { get; set; }

            public class DataSource
            {
                public IList<SensorPropertyValueResponse> SensorProperties { get; set; }

                public AssetExtendedResponse Asset { get; set; }
            }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public SensorFeatureRequest FeatureRequest { get; set; }
        }
    }
}
