using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public interface ISessionStore
    {
        LoginResponse AuthSession { get; }

        string EmailAddress { get; }

        /// <summary>
        /// The sign-in's id token, kept as the logout hint.
        /// </summary>
        string OidcToken { get; }

        /// <summary>
        /// Fires with the new session, or null when the session expires.
        /// </summary>
        event Action<LoginResponse> OnSessionChanged;

        void SetSession(LoginResponse session, string emailAddress, string oidcToken);

        void ClearSession();
    }
}
