/*
 * Declares a job contract that loads measurements given the last measurement timestamp, with flags
 * for an on-demand measurement and a self-test, and a nameplate to restore. The callback gets
 * status text and the battery, self-test, battery matrix and battery mode readings as feature
 * requests, and at the end a result with measurement, nameplate and firmware version.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace LoadMeasurements
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public int LastMeasurementTimestamp { get; set; }

            public bool MeasurementOnDemand { get; set; }

            public bool SelfTestRequest { get; set; }

            public NameplateData NameplateToBeRestored { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobStatusChanged(string status);

            void OnBatteryRead(SensorFeatureRequest feature);

            void OnSelfTestComplete(SensorFeatureRequest feature);

            void OnBatteryMatrixRead(SensorFeatureRequest feature);

            void OnBatteryModeRead(SensorFeatureRequest feature);

            /// <summary>
            /// Reports only whether the on-demand measurement succeeded; the job's overall outcome
            /// still comes through OnJobEnd.
            /// </summary>
            void OnMeasurementOnDemandComplete(bool isSuccessful);

            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }

            public NameplateData Nameplate { get; set; }

            public string FirmwareVersion { get; set; }
        }
    }
}
