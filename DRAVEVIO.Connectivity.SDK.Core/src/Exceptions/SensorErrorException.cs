/*
 * Wraps either a command error or a REST error as an exception; only the matching property is set.
 * The message is the error's ToString or the REST error's message, and a REST error also becomes
 * the inner exception.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    /// <summary>
    /// Carries a device or protocol error out of a processor.
    /// </summary>
    public class SensorErrorException : Exception
    {
        public SensorErrorException(CommandErrorBase error) : base(error?.ToString())
        {
            Error = error;
        }

        public SensorErrorException(RestErrorException restError) : base(restError?.Message, restError)
        {
            RestError = restError;
        }

        public CommandErrorBase Error { get; }

        public RestErrorException RestError { get; }
    }
}
