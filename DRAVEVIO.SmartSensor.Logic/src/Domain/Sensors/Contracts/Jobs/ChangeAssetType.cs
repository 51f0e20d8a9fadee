/*
 * Declares a job contract whose parameter names the target asset type for the sensor and whose end
 * call reports only success and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ChangeAssetType
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public AssetTypeId AssetType { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
