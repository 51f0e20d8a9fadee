namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Join organization request model for POST api/user/join-org/name/{organizationName}
    /// </summary>
    public class JoinOrganizationViaNameRequest
    {
        /// <summary>
        /// Fixed at construction; the private setter leaves this constructor as the only writer.
        /// </summary>
        public JoinOrganizationViaNameRequest(string organizationName)
        {
            OrganizationName = organizationName;
        }

        public string OrganizationName { get; private set; }
    }
}
