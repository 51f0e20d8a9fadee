/*
 * Login request that presents an ID token alongside the shared device and client ids.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginIdTokenRequest : LoginRequestBase
    {
        public string IdToken { get; set; }
    }
}
