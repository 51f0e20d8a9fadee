/*
 * Fetches the measurement interval from the MSR device through the REST measurement service and
 * returns the response as received; the input is ignored.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class ReadMeasurementIntervalProcessor : MSRProcessor<object, MSRMeasurementIntervalResponse, IReadMeasurementIntervalListener>
    {
        private readonly IMeasurementService _service;

        public ReadMeasurementIntervalProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IMeasurementService>();
        }

        /// <summary>
        /// Nothing is awaited here: the service task is handed back directly, so its result and any
        /// fault go straight to the caller.
        /// </summary>
        protected override Task<MSRMeasurementIntervalResponse> ExecuteAsync(object _) => _service.GetMeasurementIntervalAsync();
    }
}
