/*
 * Defines the short payload field names for notifications (title, body, type, asset and user IDs),
 * matched as exact strings.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    /// <summary>
    /// Notification payload keys.
    /// </summary>
    public static class NotificationPropertyConstants
    {
        public const string NotificationTitle = "title";
        public const string NotificationMessage = "body";
        public const string NotificationType = "type";
        public const string NotificationAssetId = "assetID";
        public const string NotificationUserId = "userID";
    }
}
