/*
 * Declares the nameplate write contract: the parameter carries an optional asset request, and the
 * callback reports the end and any created asset.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WriteNameplate
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// This is a default interface implementation, so any implementer that does not supply
            /// its own reports false and add-asset support must be opted into.
            /// </summary>
            public bool IsAddAssetRequestSupported() => false;
        }

        public class Parameter : SdkJobParameterBase
        {
            public NameplateData Nameplate { get; set; }

            public AssetExtendedResponse AddAssetRequest { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, string sensorIdentifier = null);

            void OnAssetCreated(AssetExtendedResponse asset);
        }
    }
}
