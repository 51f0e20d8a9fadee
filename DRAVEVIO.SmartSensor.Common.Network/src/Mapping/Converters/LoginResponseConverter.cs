/*
 * Builds the app's login result from the token answer. Tokens and lifetime come from the answer
 * itself; user and organization details come from claims decoded out of the access token's
 * payload. A missing or unreadable claim gives null, false or Undefined rather than an error.
 */
using System;
using System.Text;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    /// <summary>
    /// The token answer carries the user and organization as claims (named as ClaimType) in the access token's payload.
    /// </summary>
    public class LoginResponseConverter : ITypeConverter<OAuth2LoginResponseDTO, LoginResponse>
    {
        public LoginResponse Convert(OAuth2LoginResponseDTO source, LoginResponse destination, ResolutionContext context)
        {
            var claims = ReadClaims(source.accessToken);
            // A claim that is absent yields null, so every helper below starts from null.
            string Claim(ClaimType type) => (string)claims[type.ToString()];
            // bool.TryParse ignores case, so "true" and "True" both count; anything else,
            // including a missing claim, is false.
            bool Flag(ClaimType type) => bool.TryParse(Claim(type), out var value) && value;
            // Non-numeric or missing values give null rather than zero.
            int? Number(ClaimType type) => int.TryParse(Claim(type), out var value) ? value : (int?)null;
            // Timestamp and Expiration share one clock reading, so they differ by exactly
            // expiresIn; 3600 gives one hour.
            var now = DateTime.UtcNow;
            return new LoginResponse
            {
                AuthToken = source.accessToken,
                RefreshToken = source.refreshToken,
                Scope = source.scope,
                Timestamp = now,
                Expiration = now.AddSeconds(source.expiresIn),
                UserId = Number(ClaimType.UserID),
                OrganizationID = Number(ClaimType.OrganizationID),
                OrganizationName = Claim(ClaimType.OrganizationName),
                IsPrivateOrganization = Flag(ClaimType.IsPrivateOrganization),
                IsTrustedOrganization = Flag(ClaimType.IsTrustedOrganization),
                IsOrganizationAdmin = Flag(ClaimType.IsOrganizationAdmin),
                IsSuperAdmin = Flag(ClaimType.IsSuperAdmin),
                IsManagedUserRequestAllowed = Flag(ClaimType.IsManagedUserRequestAllowed),
                FirstName = Claim(ClaimType.FirstName),
                LastName = Claim(ClaimType.LastName),
                UserName = Claim(ClaimType.UserName),
                GisNumber = Claim(ClaimType.GISNumber),
                UserRegistrationType = context.Mapper.Map<DataModels.Enums.UserRegistrationType>(
                    Enum.TryParse<UserRegistrationType>(Claim(ClaimType.UserRegistrationType), out var registration) ? registration : UserRegistrationType.Undefined)
            };
        }

        /// <summary>
        /// Reads the middle, dot-separated part of a JWT-shaped token as base64url JSON. It returns
        /// an empty object when the token is null, has no second part or will not decode.
        /// </summary>
        private static JObject ReadClaims(string token)
        {
            var parts = token?.Split('.');
            if (parts == null || parts.Length < 2)
                return new JObject();
            // Base64url uses '-' and '_' where standard base64 uses '+' and '/'.
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four: a length of 10 gives (4 - 2) % 4 = 2 '=' signs for 12,
            // and a length of 12 gives none.
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            try
            {
                return JObject.Parse(Encoding.UTF8.GetString(System.Convert.FromBase64String(payload)));
            }
            catch (Exception)
            {
                return new JObject();
            }
        }
    }
}
