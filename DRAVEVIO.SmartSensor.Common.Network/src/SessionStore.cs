using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// The signed-in session, kept in memory for the app's run.
    /// </summary>
    public class SessionStore : ISessionStore
    {
        public LoginResponse AuthSession { get; private set; }

        public string EmailAddress { get; private set; }

        public string OidcToken { get; private set; }

        public event Action<LoginResponse> OnSessionChanged;

        public void SetSession(LoginResponse session, string emailAddress, string oidcToken)
        {
            AuthSession = session;
            EmailAddress = emailAddress;
            OidcToken = oidcToken;
            OnSessionChanged?.Invoke(session);
        }

        /// <summary>
        /// A sign-out: the session ends without the change, which tells the pages that it expired.
        /// </summary>
        public void ClearSession() => (AuthSession, EmailAddress, OidcToken) = (null, null, null);
    }
}
