/*
 * Single shared instance holding the token that MSRHttpMessageHandler adds to each request while
 * the token is set.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Helpers
{
    internal class MSRSessionStore
    {
        public static readonly MSRSessionStore Instance = new MSRSessionStore();

        private MSRSessionStore()
        {

        }

        public string AuthToken { get; set; }
    }
}
