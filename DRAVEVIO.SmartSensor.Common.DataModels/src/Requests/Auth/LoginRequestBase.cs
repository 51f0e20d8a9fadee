/*
 * Base for the shown login and refresh requests, holding the device identifier and client
 * identifier each of them sends.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginRequestBase
    {
        public string DeviceUid { get; set; }

        /// <summary>
        /// RFC 6749 client identifier
        /// </summary>
        public string ClientId { get; set; }
    }
}
