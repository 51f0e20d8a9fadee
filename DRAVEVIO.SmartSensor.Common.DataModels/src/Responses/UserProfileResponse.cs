using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the user profile reponse.
    /// </summary>
    public class UserProfileResponse
    {
        /// <summary>
        /// Entries reuse the request model and add the group name, so one shape serves both reading
        /// and writing a preference. Like the other lists here, it stays null when the JSON omits
        /// it.
        /// </summary>
        public IList<UserMeasurementUnitResponse> UserMeasurementUnits { get; set; }

        /// <summary>
        /// Gets or sets the user language.
        /// </summary>
        /// <value>
        /// The user language.
        /// </value>
        public UserLanguageResponse UserLanguage { get; set; }

        /// <summary>
        /// Gets or sets the managed user request timestamp. In ISO 8601 format.
        /// </summary>
        /// <value>
        /// The managed user request timestamp.
        /// </value>
        public DateTime? ManagedUserRequestTimestamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [disable notifications].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disable notifications]; otherwise, <c>false</c>.
        /// </value>
        public bool DisableNotifications { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use reduced size for pictures].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use reduced size for pictures]; otherwise, <c>false</c>.
        /// </value>
        public bool UseReducedSizeForPictures { get; set; }

        /// <summary>
        /// Gets or sets the broadcast messages.
        /// </summary>
        /// <value>
        /// The broadcast messages.
        /// </value>
        public IList<BroadcastMessageResponse> BroadcastMessages { get; set; }

        /// <summary>
        /// Gets or sets the landing pages.
        /// </summary>
        /// <value>
        /// The landing pages.
        /// </value>
        public IList<UserLandingPageResponse> LandingPages { get; set; }
    }
}
