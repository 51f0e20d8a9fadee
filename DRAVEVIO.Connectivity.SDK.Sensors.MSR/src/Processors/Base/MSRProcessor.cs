/*
 * Abstract base that binds MSR command processors to a REST transporter, with MSRError as their
 * error type.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Helpers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base
{
    internal abstract class MSRProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, RestApiTransporter, MSRError>
        where TListener : IMSRProcessorListener
    {
        public MSRProcessor(RestApiTransporter transporter, int commandTimeout = 30) : base(transporter)
        {
            // Runs on every construction, so a transporter shared by several processors is
            // initialized once per processor; the URL comes from DRAVEVIO_MSR_URL when it is set,
            // else a built-in default.
            transporter.Initialize(Environment.GetEnvironmentVariable("DRAVEVIO_MSR_URL") ?? "https://192.168.51.1", MSRSensorErrorFactory.Instance, MSRHttpMessageHandler.Instance, TimeSpan.FromSeconds(commandTimeout));
        }
    }
}
