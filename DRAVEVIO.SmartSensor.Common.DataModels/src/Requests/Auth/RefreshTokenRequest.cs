/*
 * Request that presents a refresh token along with the shared device and client ids.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class RefreshTokenRequest : LoginRequestBase
    {
        public string RefreshToken { get; set; }
    }
}
