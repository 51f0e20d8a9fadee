using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Extension methods for notification types.
    /// </summary>
    public static class NotificationTypeExtensions
    {
        /// <summary>
        /// All NotificationTypes that the application will be able to process even if it was not pushed by the user.
        /// </summary>
        private static readonly NotificationType[] _silentlyProcessableTypes =
        {
            NotificationType.UserOrganizationChange,
            NotificationType.LoadMeasurementComplete
        };

        /// <summary>
        /// Determines if this NotificationType can be processed in silent mode.
        /// </summary>
        /// <param name="type">The notification type.</param>
        /// <returns>True if notification is to be processed in silent mode.</returns>
        /// <seealso cref="_silentlyProcessableTypes"/>
        public static bool IsSilentlyProcessable(this NotificationType type) => _silentlyProcessableTypes.Contains(type);

        /// <summary>
        /// Converts the received notification type id to the notification type enum. If id is not determined then "Undefined value" is returned.
        /// </summary>
        /// <param name="notificationTypeId">The notification Id.</param>
        /// <returns>Notification type.</returns>
        public static NotificationType ToNotificationType(this string notificationTypeId)
        {
            // Ids that are not integers, or integers with no matching enum member, both map to
            // Undefined.
            int typeID;

            if (int.TryParse(notificationTypeId, out typeID))
            {
                // Checked because casting an int to an enum succeeds even for values with no named
                // member.
                if (Enum.IsDefined(typeof(NotificationType), typeID))
                {
                    return (NotificationType)typeID;
                }
            }

            return NotificationType.Undefined;
        }
    }
}
