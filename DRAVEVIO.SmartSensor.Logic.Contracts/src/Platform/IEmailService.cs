using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IEmailService
    {
        /// <summary>
        /// Signature for sending an email.
        /// </summary>
        /// <param name="emailAddresses">Email addresses.</param>
        /// <param name="subject">Subject.</param>
        /// <param name="message">Message.</param>
        /// <param name="attachmentPath">Attachment path.</param>
        bool SendEmail(IEnumerable<string> emailAddresses, string subject, string message, string attachmentPath);
    }
}
