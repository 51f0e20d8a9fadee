namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Create organization request model for POST api/user/organization and
    /// update oranization for PUT api/user/organization
    /// </summary>
    public class UserOrganizationRequest
    {
        public string OrganizationName { get; set; }
    }
}
