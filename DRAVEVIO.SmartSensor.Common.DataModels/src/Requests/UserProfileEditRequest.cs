/*
 * Carries user profile edits: unit choices per group, a language code, landing pages and two
 * nullable flags for reduced-size pictures and disabled notifications.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class UserProfileEditRequest
    {
        public IList<UserMeasurementUnitRequest> UserMeasurementUnits { get; set; }

        public string SelectedLanguageCode { get; set; }

        public bool? UseReducedSizeForPictures { get; set; }

        public bool? DisableNotifications { get; set; }

        public IList<UserLandingPageRequest> LandingPages { get; set; }
    }
}
