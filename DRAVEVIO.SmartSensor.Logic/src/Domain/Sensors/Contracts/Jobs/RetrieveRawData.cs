/*
 * Declares the raw-data retrieval job contract. The parameter carries the collection request, and
 * the callback receives status text, percentage progress and the final result. The result pairs
 * the raw data values with a status feature set.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace RetrieveRawData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public RawDataCollectionRequestsModel RequestParameters { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            /// <summary>
            /// Receives the percentage as an int; the contract places no bound on its range.
            /// </summary>
            void OnReadRawDataProgress(int percentage);

            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public TimeBasedKPIRequest RawDataValue { get; set; }

            public SensorFeatureRequest RawDataStatus { get; set; }
        }
    }
}
