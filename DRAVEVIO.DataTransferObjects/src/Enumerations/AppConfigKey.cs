/*
 * Numbers the app configuration keys, which are serialized to JSON by name. Values are explicit
 * and not contiguous, so a new key needs its own unused number. Keys marked with AppConfigProperty
 * declare a bool data type and are flagged for inclusion in the package drop.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AppConfigKey
    {
        /// <summary>
        /// 0 is what an unset field of this type holds.
        /// </summary>
        Undefined = 0,
        LogReportEmailRecipients = 1,
        MarketPlaceEmailRecipients = 24,
        /// <summary>
        /// Each of the five attributed keys, 27 to 31, declares bool with IncludeInPackageDrop; the
        /// other keys carry no such metadata.
        /// </summary>
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableHealtEventRequest = 27,
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQueryProductInformation = 28,
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQRCodeSerialNumber = 29,
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQuerySparePartInformation = 30, 
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableSSHHAdvancedMeasurement = 31,
        ServISAssetLocalizationUpdateRecipients = 36,
        ReportEmailRecipients = 37,
        BugReportEmailRecipients = 63,
        FactMeasurementRetaintionPeriodDays = 64
    }
}
