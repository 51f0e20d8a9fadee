/*
 * A user's profile: measurement units with their group names, language, an optional managed-user
 * request time, notification and picture-size flags, broadcast messages, and landing pages with
 * their values.
 */
using DRAVEVIO.DataTransferObjects.Notification;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserProfileResponseDTO : BaseDTO
    {
        public IList<UserMeasurementUnitResponseDTO> userMeasurementUnits { get; set; }
        public UserLanguageResponseDTO userLanguage { get; set; }
        public DateTime? managedUserRequestTimestamp { get; set; }
        public bool disableNotifications { get; set; }
        public bool useReducedSizeForPictures { get; set; }
        public IList<BroadcastMessageResponseDTO> broadcastMessages { get; set; }
        public IList<UserLandingPageResponseDTO> landingPages { get; set; }
    }
}
