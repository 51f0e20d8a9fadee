/*
 * Login request carrying a client secret and requested scope with the shared identifiers.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginClientCredentialsRequest : LoginRequestBase
    {
        public string ClientSecret { get; set; }

        public string Scope { get; set; }
    }
}
