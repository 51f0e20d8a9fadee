/*
 * Login result holding the tokens and their expiry, the user's organization, admin role flags and
 * user details. Two members are computed from the others rather than stored.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the authentication response send by the API
    /// </summary>
    public class LoginResponse
    {
        #region Authentication
        public int? UserId { get; set; }

        public DateTime? Timestamp { get; set; }

        public string AuthToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime? Expiration { get; set; }

        #endregion

        #region Organization

        public int? OrganizationID { get; set; }

        public bool IsPrivateOrganization { get; set; }

        public bool IsTrustedOrganization { get; set; }

        public string OrganizationName { get; set; }
        #endregion

        #region Roles

        public bool IsOrganizationAdmin { get; set; }

        public bool IsSuperAdmin { get; set; }


        #endregion

        #region User
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string UserName { get; set; }

        public string GisNumber { get; set; }

        public UserRegistrationType UserRegistrationType { get; set; }
        /// <summary>
        /// True whenever GisNumber holds any non-empty text; null or empty gives false. It has no
        /// setter, so it changes only through GisNumber.
        /// </summary>
        public bool IsManagedUser => !string.IsNullOrEmpty(GisNumber);

        public bool IsManagedUserRequestAllowed { get; set; }

        #endregion

        #region Others

        /// <summary>
        /// True if either admin flag is set, so an organization admin who is not a super admin
        /// still gets true; it is recomputed on each read.
        /// </summary>
        public bool IsAdmin => IsSuperAdmin || IsOrganizationAdmin;

        #endregion
        /// <summary>
        /// The role based assigned authorization.
        /// </summary>
        public string Scope { get; set; }
    }
}
