/*
 * Assigns a landing page id to a named configuration for the user.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class UserLandingPageRequest
    {
        public string ConfigurationName { get; set; }

        public int LandingPageID { get; set; }
    }
}
