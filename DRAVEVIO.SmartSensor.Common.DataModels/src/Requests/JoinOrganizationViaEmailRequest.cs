namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Join organization request model for POST api/user/join-org/email/{emailAddress}
    /// </summary>
    public class JoinOrganizationViaEmailRequest
    {
        /// <summary>
        /// Fixed at construction; the private setter leaves this constructor as the only writer.
        /// </summary>
        public JoinOrganizationViaEmailRequest(string emailAddress)
        {
            EmailAddress = emailAddress;
        }

        public string EmailAddress { get; private set; }
    }
}
