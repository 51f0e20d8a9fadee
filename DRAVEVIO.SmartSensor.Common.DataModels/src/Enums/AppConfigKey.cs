/*
 * Numbers the application configuration entries: mostly email subjects, templates and recipient
 * lists, plus a few keys named Enable. After Undefined the values run from 1 to 63 without gaps.
 * Because this int-backed enum is stored and compared by number, renumbering a member would make a
 * stored number point to a different key, so a new key takes the next free value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum AppConfigKey : int
    {
        /// <summary>
        /// Zero is the default of an unset AppConfigKey, so it marks a key that was never assigned.
        /// </summary>
        Undefined = 0,
        LogReportEmailRecipients = 1,
        LogReportEmailTemplate = 2,
        NewUserInvitationEmailTemplate = 3,
        ExistingUserInvitationEmailTemplate = 4,
        LogReportEmailSubject = 5,
        InvitationEmailSubject = 6,
        EventAcknowledgementComment = 7,
        UserRemoveEmailSubject = 8,
        UserRemoveEmailTemplate = 9,
        ApiKeyGeneratedSubject = 10,
        ApiKeyGeneratedTemplate = 11,
        SupportManagedUserSubject = 12,
        SupportManagedUserTemplate = 13,
        RequestingManagedUserSubject = 14,
        RequestingManagedUserTemplate = 15,
        SalesPersonEmailSubject = 16,
        SalesPersonEmailTemplate = 17,
        ExportedSensorsSubject = 18,
        ExportedSensorsTemplate = 19,
        MarketPlaceContractDetailsSubject = 20,
        MarketPlaceContractDetailsTemplate = 21,
        MarketPlaceCloudInterfaceAddOnSubject = 22,
        MarketPlaceCloudInterfaceAddOnTemplate = 23,
        MarketPlaceEmailRecipients = 24,
        MarketplaceCancelContractSubject = 25,
        MarketplaceCancelContractTemplate = 26,
        /// <summary>
        /// Keys 27 to 31 break the subject-and-template pattern: they are named as Enable switches,
        /// not as email parts.
        /// </summary>
        EnableHealtEventRequest = 27,
        EnableQueryProductInformation = 28,
        EnableQRCodeSerialNumber = 29,
        EnableQuerySparePartInformation = 30,
        EnableSSHHAdvancedMeasurement = 31,
        AmbientSensorProvisionedEmailSubject = 32,
        AmbientSensorProvisionedEmailTemplate = 33,
        ServISAssetLocalizationUpdateSubject = 34,
        ServISAssetLocalizationUpdateTemplate = 35,
        ServISAssetLocalizationUpdateRecipients = 36,
        ReportEmailRecipients = 37,
        ReportRequestedSubject = 38,
        ReportRequestedTemplate = 39,
        ReportRevokedSubject = 40,
        ReportRevokedTemplate = 41,
        ReportRejectedSubject = 42,
        ReportRejectedTemplate = 43,
        ReportCompletedSubject = 44,
        ReportCompletedTemplate = 45,
        ReportRequestedSubmittedSubject = 46,
        ReportRequestedSubmittedTemplate = 47,
        ExportedMeasurementsEmailSubject = 48,
        ExportedMeasurementsEmailTemplate = 49,
        /// <summary>
        /// Here the template takes the lower number, 50, and the subject takes 51, the reverse of
        /// most pairs, so code that pairs keys by adjacent numbers cannot assume the subject comes
        /// first.
        /// </summary>
        UserAddedFromMarketplaceTemplate = 50,
        UserAddedFromMarketplaceSubject = 51,
        RSSIMailSubject = 52,
        RSSIMailTemplate = 53,
        SensorErrorSubject = 54,
        SensorErrorTemplate = 55,
        MarketplaceRetryFailedSubject = 56,
        MarketplaceRetryFailedTemplate = 57,
        MarketplaceVoucherSubject = 58,
        MarketplaceExternalVouchersTemplate = 59,
        MarketplaceExternalVoucherSubject = 60,
        BugReportEmailSubject = 61,
        BugReportEmailTemplate = 62,
        BugReportEmailRecipients = 63,
    }
}
