using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportType
    {
        /// <summary>
        /// Undefined carries no AllowRequestViaAPI attribute, so any check that reads that
        /// attribute finds none here.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// AllowRequestViaAPI marks which report types may be requested through the API; false
        /// entries must be produced another way.
        /// </summary>
        [AllowRequestViaAPI(true)]
        ExpertReport = 1, //Condition monitoring For Motor and Pump assets
        [AllowRequestViaAPI(false)]
        MotorFleetReport = 3, //Motors summary report
        [AllowRequestViaAPI(true)]
        ExpertReportPump = 5, //Condition monitoring Fleet Pump assets
        [AllowRequestViaAPI(false)]
        InstantReportNew = 7, //Condition monitoring instant report for Motor
        [AllowRequestViaAPI(false)]
        InstantReportNewPump = 8, //Condition monitoring instant report for Pump
        [AllowRequestViaAPI(true)]
        SustainabilityReport = 9, //Sustainability reports
    }
}
