/*
 * A landing page setting: the configuration name, the page id and the page value as text.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class UserLandingPageResponse
    {
        public string ConfigurationName { get; set; }
        public int LandingPageID { get; set; }
        public string LandingPageValue { get; set; }
    }
}
