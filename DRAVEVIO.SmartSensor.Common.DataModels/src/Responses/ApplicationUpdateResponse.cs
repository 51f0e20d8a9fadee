/*
 * Two plain settable properties: an update flag and an application URL string.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class ApplicationUpdateResponse
    {
        public bool HasUpdate { get; set; }

        public string ApplicationUrl { get; set; }
    }
}
