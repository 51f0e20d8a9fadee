/*
 * Login request that authenticates with an API key, alongside the shared device and client ids.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginApiKeyRequest : LoginRequestBase
    {
        public string ApiKey { get; set; }
    }
}
