/*
 * Profile update carrying unit choices, a language code, landing pages, and picture-size and
 * notification flags; the flags are nullable here but plain bool in UserProfileResponseDTO.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserProfileRequestDTO : BaseDTO
    {
        public IList<UserMeasurementUnitRequestDTO> userMeasurementUnits { get; set; }
        public string selectedLanguageCode { get; set; }
        public bool? useReducedSizeForPictures { get; set; }
        public bool? disableNotifications { get; set; }
        public IList<UserLandingPageRequestDTO> landingPages { get; set; }
    }
}
