namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Create organization request model for POST api/user/organization-ref
    /// </summary>
    public class UserOrganizationReferenceRequest
    {
        public string EmailAddress { get; set; }
    }
}
